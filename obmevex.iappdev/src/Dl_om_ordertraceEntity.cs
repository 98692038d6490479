/*
 * Maps one row of dl_om_ordertrace, a finished-product trace keyed by ProductId. It holds plan
 * fields, product start and end dates and the quality outcome. It also holds text columns for the
 * quality trace, the material trace, the current tray and the workers.
 */
using obmevex.util;
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    /// <summary>
    /// 成品追溯记录
    /// </summary>
    [Table("dl_om_ordertrace")]
    public class Dl_om_ordertraceEntity
    {
        [Key]
        public string ProductId { get; set; }
        /// <summary>
        /// PlanIdFK is plain text, and nothing here ties it to a plan row.
        /// </summary>
        public string PlanIdFK { get; set; }
        public string ProductCode { get; set; }
        public string ProductType { get; set; }
        public string WipEntityName { get; set; }
        public string BomHeaderId { get; set; }
        public string itemCode { get; set; }
        public string ItemId { get; set; }
        public int? MesPlanOrder { get; set; }
        public DateTime? ErpStartDate { get; set; }
        public DateTime? MesStartDate { get; set; }
        public DateTime? ProductStartDate { get; set; }
        public DateTime? ProductEndDate { get; set; }
        /// <summary>
        /// IsQualified is a nullable int with NgStation as free text beside it, and the class does
        /// not link the two.
        /// </summary>
        public int? IsQualified { get; set; }
        public string NgStation { get; set; }
        /// <summary>
        /// 工艺追溯
        /// </summary>
        public string QualityTrace { get; set; }
        /// <summary>
        /// MaterialTrace, like QualityTrace, is a single string column, so any list of entries has
        /// to be packed into that one text.
        /// </summary>
        public string MaterialTrace { get; set; }
        /// <summary>
        /// 当前托盘
        /// </summary>
        public string CurrentTray { get; set; }
        public string workersInfo { get; set; }
        public string UserAccount { get; set; }
        /// <summary>
        /// 正常 纠正
        /// </summary>
        public string Param2 { get; set; }
        public string Param3 { get; set; }
    }
}
