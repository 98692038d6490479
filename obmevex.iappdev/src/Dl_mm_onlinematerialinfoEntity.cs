/*
 * Maps one row of dl_mm_onlinematerialinfo: a material's batch, supplier, quantity, creator,
 * station and channel location. The properties down to param5 are plain columns. The ones after it
 * are marked NotWrited and carry warehouse, equipment and product line names and ids beside the
 * stored row.
 */
using obmevex.util;
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    /// <summary>
    /// 线边仓物料信息
    /// </summary>
    [Table("dl_mm_onlinematerialinfo")]
    public class Dl_mm_onlinematerialinfoEntity
    {
        [Key]
        public string OlineMaterialId { get; set; }
        public string MaterialId { get; set; }
        public string MaterialName { get; set; }
        public string MaterialType { get; set; }
        public string MaterialBatchCode { get; set; }
        public string MaterialNumber { get; set; }
        public string SupplyCompany { get; set; }
        public string SupplyCompanyCode { get; set; }
        /// <summary>
        /// Quantity is a nullable int, so an unset count stays null instead of 0.
        /// </summary>
        public int? Quantity { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreatorId { get; set; }
        public string CreatorUser { get; set; }
        public string StationID { get; set; }
        public string channelLocation { get; set; }
        public string param2 { get; set; }
        public string param3 { get; set; }
        public string param4 { get; set; }
        public string param5 { get; set; }
        /// <summary>
        /// o_OnlneChannelLocation sits beside the stored channelLocation column but is marked
        /// NotWrited.
        /// </summary>
        [NotWrited]
        public string o_OnlneChannelLocation { get; set; }
        /// <summary>
        /// w_wareHouseName and w_wareId use the same names as columns of Dl_bm_warehouseinfoEntity.
        /// </summary>
        [NotWrited]
        public string w_wareHouseName { get; set; }
        [NotWrited]
        public string w_wareId { get; set; }
        [NotWrited]
        public string EquipmentId { get; set; }
        [NotWrited]
        public string EquipmentName { get; set; }
        [NotWrited]
        public string ProductlineId { get; set; }
        [NotWrited]
        public string ProductLineName { get; set; }
    }
}
