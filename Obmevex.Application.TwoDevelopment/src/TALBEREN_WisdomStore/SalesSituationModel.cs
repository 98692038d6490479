namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
   /// <summary>
   /// Sales funnel figures; the counts are non-nullable and default to 0 when a query returns no
   /// value, while TotalGoldWeight stays null.
   /// </summary>
   public class SalesSituationModel
    {
        /// <summary>
        /// Registration count, the first stage before EffectiveQty and OrderQty.
        /// </summary>
        public int RegQty { get; set; }
        /// <summary>
        /// 意向
        /// </summary>
        public int EffectiveQty { get; set; }

        /// <summary>
        /// 成交
        /// </summary>
        public int OrderQty { get; set; }

        /// <summary>
        /// 导购数量
        /// </summary>
        public int ClerksNum { get; set; }

        /// <summary>
        /// 消费数量
        /// </summary>
        public int ConsumersNum{ get; set; }

        /// <summary>
        /// 总重量
        /// </summary>
        public decimal? TotalGoldWeight { get; set; }
    }
}
