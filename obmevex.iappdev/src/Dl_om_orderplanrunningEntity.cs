/*
 * Maps one row of dl_om_orderplanrunning: the columns of Dl_om_orderplanmanageEntity under their
 * own key, plus who started the plan and when.
 */
using obmevex.util;
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    /// <summary>
    /// 产品订单历史计划
    /// </summary>
    [Table("dl_om_orderplanrunning")]
    public class Dl_om_orderplanrunningEntity
    {
        [Key]
        public string OrderPlanRunningId { get; set; }
        /// <summary>
        /// OrderPlanId matches the key name of Dl_om_orderplanmanageEntity, and
        /// Dl_om_orderplanfinishEntity carries both this and OrderPlanRunningId.
        /// </summary>
        public string OrderPlanId { get; set; }
        public string ProductCode { get; set; }
        public string ItemId { get; set; }
        public string ProductType { get; set; }
        public string WipEntityId { get; set; }
        public string WipEntityName { get; set; }
        public string BomHeaderId { get; set; }
        public int? MesPlanOrder { get; set; }
        public DateTime? ErpStartDate { get; set; }
        public DateTime? MesStartDate { get; set; }
        public string IsLocked { get; set; }
        public int? IsRunning { get; set; }
        public string itemCode { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public string Param3 { get; set; }
        public string UserAccount { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// RealStartTime is nullable, so a row saved without a start time keeps null.
        /// </summary>
        public DateTime? RealStartTime { get; set; }
    }
}
