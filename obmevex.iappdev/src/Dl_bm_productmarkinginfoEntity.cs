/*
 * Maps dl_bm_productmarkinginfo to string properties keyed by MarkingInfoId, with EnableDate as
 * its only date.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_bm_productmarkinginfo")]
    public class Dl_bm_productmarkinginfoEntity
    {
        [Key]
        public string MarkingInfoId { get; set; }
        public string ItemCode { get; set; }
        public string ProductCode { get; set; }
        public string NameplateType { get; set; }
        public string Type { get; set; }
        public string BasicType { get; set; }
        public string NameplateItemCode { get; set; }
        public string CustomItemCode { get; set; }
        /// <summary>
        /// EnableDate is DateTime?, so an absent date stays null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? EnableDate { get; set; }
        public string BomMaturity { get; set; }
        public string BomVersion { get; set; }
    }
}
