/*
 * Maps a dl_mm_electtaginfo row whose key E_Id is an int? marked IKey rather than Key.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_mm_electtaginfo")]
    public class Dl_mm_electtaginfoEntity
    {
        [IKey]
        public int? E_Id { get; set; }
        public string E_TagAddress { get; set; }
        public string E_MaterialNo { get; set; }
        public string E_MaterialName { get; set; }
        public int? E_IsFlag { get; set; }
        public string E_Mark { get; set; }
        public string E_Param1 { get; set; }
        /// <summary>
        /// E_CreatedTime is a non-nullable DateTime, so an instance built without setting it holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime E_CreatedTime { get; set; }
        public string E_CreatedUserId { get; set; }
        public string E_Param4 { get; set; }
    }
}
