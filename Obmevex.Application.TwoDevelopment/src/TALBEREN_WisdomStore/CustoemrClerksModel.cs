namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
  /// <summary>
  /// Staff counts for one customer; SetQty is a subset of AllQty, so it is expected to be no
  /// greater than it.
  /// </summary>
  public     class CustoemrClerksModel
    {
        /// <summary>
        /// 所有员工
        /// </summary>
        public int AllQty { get; set; }

        /// <summary>
        /// 设置员工
        /// </summary>
        public int SetQty { get; set; }
    }
}
