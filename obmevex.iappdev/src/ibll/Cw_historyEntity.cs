/*
 * Maps a cw_history row in the ibll namespace, with an int? key ID marked IKey, mostly string
 * columns and two nullable timestamps. Its only behaviour is the constructor default for IsOK.
 */
using cd.dapper.extension;
using System;

namespace ibll
{
    [Table("cw_history")]
    public class Cw_historyEntity
    {
        [IKey]
        public int? ID { get; set; }
        public string ProductType { get; set; }
        public string ProductCode { get; set; }
        public string ItemCode { get; set; }
        public string WipEntityName { get; set; }
        public string ZP10 { get; set; }
        public string ZP20 { get; set; }
        public string ZP30 { get; set; }
        public string ZP40_1 { get; set; }
        public string ZP40_2 { get; set; }
        public string ZP50_1 { get; set; }
        public string ZP50_2 { get; set; }
        public string ZP60 { get; set; }
        public string BomHeaderId { get; set; }
        /// <summary>
        /// CreateTime and UpdateTime are DateTime? and both start null, and nothing here keeps
        /// UpdateTime at or after CreateTime.
        /// </summary>
        public DateTime? CreateTime { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string ZP70_1 { get; set; }
        public string ZP70_2 { get; set; }
        public string ZP80 { get; set; }
        public string ZP90 { get; set; }
        public string BZ01 { get; set; }
        public string BZ01_1 { get; set; }
        public string BZ02 { get; set; }
        public string IsOK { get; set; }

        /// <summary>
        /// Sets IsOK to the string "1" on each new instance; an object initializer runs after this
        /// constructor, so new Cw_historyEntity { IsOK = "0" } ends with "0".
        /// </summary>
        public Cw_historyEntity()
        {
            this.IsOK = "1";
        }

    }
}
