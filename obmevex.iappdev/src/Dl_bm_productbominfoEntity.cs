/*
 * Holds a dl_bm_productbominfo row keyed by b_id, with quanity as its only numeric field and every
 * other property a string.
 */
using cd.dapper.extension;

namespace obmevex.iappdev
{
    [Table("dl_bm_productbominfo")]
    public class Dl_bm_productbominfoEntity
    {
        [Key]
        public string b_id { get; set; }
        public string bomHeaderId { get; set; }
        public string materialName { get; set; }
        /// <summary>
        /// quanity is int?, so a missing count is null, not 0.
        /// </summary>
        public int? quanity { get; set; }
        public string keyFlag { get; set; }
        /// <summary>
        /// operationId and operationCode, like materialId and materialCode and the supplier pair,
        /// are separate strings, and nothing here keeps each pair consistent.
        /// </summary>
        public string operationId { get; set; }
        public string operationCode { get; set; }
        public string assginedSupplierId { get; set; }
        public string assginedSupplierCode { get; set; }
        public string materialCode { get; set; }
        public string materialId { get; set; }
        public string productcode { get; set; }
        public string scheduleJobId { get; set; }
        public string param3 { get; set; }
        public string param4 { get; set; }
    }
}
