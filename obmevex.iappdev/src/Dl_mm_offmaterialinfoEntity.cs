/*
 * Maps a dl_mm_offmaterialinfo row keyed by OffMaterialId; its material, supplier, quantity,
 * creator, station and channelLocationFK fields match those of Dl_mm_comematerialrecordEntity
 * without the l_ prefix.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_mm_offmaterialinfo")]
    public class Dl_mm_offmaterialinfoEntity
    {
        [Key]
        public string OffMaterialId { get; set; }
        public string MaterialId { get; set; }
        public string MaterialName { get; set; }
        public string MaterialType { get; set; }
        public string MaterialBatchCode { get; set; }
        public string MaterialNumber { get; set; }
        public string SupplyCompany { get; set; }
        public string SupplyCompanyCode { get; set; }
        /// <summary>
        /// Quantity is int? and CreateTime is DateTime?, so both can be null.
        /// </summary>
        public int? Quantity { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreatorId { get; set; }
        public string CreatorUser { get; set; }
        public string StationID { get; set; }
        public string channelLocationFK { get; set; }
        public string param2 { get; set; }
        public string param3 { get; set; }
        public string param4 { get; set; }
        public string param5 { get; set; }
        /// <summary>
        /// OffDateTiem is nullable and separate from CreateTime, and nothing in this type puts the
        /// two in order.
        /// </summary>
        public DateTime? OffDateTiem { get; set; }
    }
}
