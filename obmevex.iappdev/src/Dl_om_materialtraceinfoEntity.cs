using obmevex.util;
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    /// <summary>
    /// 物料绑定信息
    /// </summary>
    [Table("dl_om_materialtraceinfo")]
    public class Dl_om_materialtraceinfoEntity
    {
        /// <summary>
        /// Binding key. ProductCode and StationIdFK are ordinary columns, not part of the key.
        /// </summary>
        [Key]
        public string MatBindId { get; set; }
        /// <summary>
        /// 工站编号
        /// </summary>
        public string StationIdFK { get; set; }
        /// <summary>
        /// 产品码
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// 工站名称
        /// </summary>
        public string StationName { get; set; }
        /// <summary>
        /// 物料id
        /// </summary>
        public string MaterialCode { get; set; }
        /// <summary>
        /// 物料名称
        /// </summary>
        public string MaterialName { get; set; }
        /// <summary>
        /// 物料批号
        /// </summary>
        public string MaterialNumber { get; set; }
        /// <summary>
        /// 备记号
        /// </summary>
        public string Mark { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreatedTime { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
    }
}
