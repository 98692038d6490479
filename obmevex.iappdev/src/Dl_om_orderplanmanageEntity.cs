using obmevex.util;
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    /// <summary>
    /// 产品订单计划
    /// </summary>
    [Table("dl_om_orderplanmanage")]
    public class Dl_om_orderplanmanageEntity
    {
        /// <summary>
        /// Plan key; the running and finished records carry it as OrderPlanId.
        /// </summary>
        [Key]
        public string OrderPlanId { get; set; }
        /// <summary>
        /// Not the key; IOrderPlanBLL.DeleteByProductCode removes plans by this value rather than
        /// by OrderPlanId.
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// erp物料id
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 产品型号
        /// </summary>
        public string ProductType { get; set; }
        /// <summary>
        /// 任务单id
        /// </summary>
        public string WipEntityId { get; set; }
        /// <summary>
        /// 任务单名称
        /// </summary>
        public string WipEntityName { get; set; }
        /// <summary>
        /// BOMid
        /// </summary>
        public string BomHeaderId { get; set; }
        /// <summary>
        /// MES排产顺序
        /// </summary>
        public int? MesPlanOrder { get; set; }
        /// <summary>
        /// ERP开始时间
        /// </summary>
        public DateTime? ErpStartDate { get; set; }
        /// <summary>
        /// MES开始时间
        /// </summary>
        public DateTime? MesStartDate { get; set; }
        /// <summary>
        /// 计划申领锁 -冲突
        /// </summary>
        public string IsLocked { get; set; }
        /// <summary>
        /// 当前任务执行中标记
        /// </summary>
        public int? IsRunning { get; set; }
        /// <summary>
        /// 物料备注
        /// </summary>
        public string itemCode { get; set; }
        /// <summary>
        /// 开始生产规划日期
        /// </summary>
        public string Param1 { get; set; }
        /// <summary>
        /// Param2 and Param3 also appear under the same names in the running and finished records.
        /// </summary>
        public string Param2 { get; set; }
        public string Param3 { get; set; }
    }
}
