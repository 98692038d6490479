/*
 * Maps one row of dl_om_orderplanfinish, a finished order plan. It repeats the plan columns of
 * Dl_om_orderplanmanageEntity and the start user and time of Dl_om_orderplanrunningEntity. It adds
 * IsQualified and RealEndTime.
 */
using obmevex.util;
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    /// <summary>
    /// 产品订单已完成计划
    /// </summary>
    [Table("dl_om_orderplanfinish")]
    public class Dl_om_orderplanfinishEntity
    {
        [Key]
        public string OrderPlanFinshId { get; set; }
        /// <summary>
        /// OrderPlanRunningId and OrderPlanId have the same names as the keys of the running and
        /// managed plan entities.
        /// </summary>
        public string OrderPlanRunningId { get; set; }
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
        /// <summary>
        /// IsLocked is text and IsRunning is a nullable int, the same types as in the plan
        /// entities, so values copy across without conversion.
        /// </summary>
        public string IsLocked { get; set; }
        public int? IsRunning { get; set; }
        public string itemCode { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public string Param3 { get; set; }
        /// <summary>
        /// IsQualified is a nullable int, with the same name and type as in Dl_om_ordertraceEntity.
        /// </summary>
        public int? IsQualified { get; set; }
        /// <summary>
        /// 开始人员
        /// </summary>
        public string UserAccount { get; set; }
        /// <summary>
        /// 开始人员
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? RealStartTime { get; set; }
        /// <summary>
        /// 组装结束时间
        /// </summary>
        public DateTime? RealEndTime { get; set; }
    }
}
