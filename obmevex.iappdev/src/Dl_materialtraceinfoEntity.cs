/*
 * Holds a dl_materialtraceinfo row keyed by UseMaterialId; every property is a string that stays
 * null until assigned.
 */
using cd.dapper.extension;

namespace obmevex.iappdev
{
    [Table("dl_materialtraceinfo")]
    public class Dl_materialtraceinfoEntity
    {
        [Key]
        public string UseMaterialId { get; set; }
        public string MaterialCode { get; set; }
        public string MaterialName { get; set; }
        /// <summary>
        /// MaterialBarCode and ProductCode are plain strings, and this type sets no length or
        /// format rule for them.
        /// </summary>
        public string MaterialBarCode { get; set; }
        public string Supplier { get; set; }
        public string ProductCode { get; set; }
        public string Param2 { get; set; }
        public string Param3 { get; set; }
    }
}
