namespace TALBEREN.Application.ToolEntity
{
    /// <summary>
    /// 系统会员标签：SystemMark = 1 的标签，ConsumerTagMainId 固定
    /// </summary>
    public static class EnumSysConsumerTag
    {
        /// <summary>
        /// 未打标签：有手机号且没有任何标签明细的会员
        /// </summary>
        public const string UnmarkedTag = "E80A7DB8-3C43-44B8-A281-A20FBF769428";
    }
}
