/*
 * Maps a dl_wm_workeronlinemanage row keyed by id.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_wm_workeronlinemanage")]
    public class Dl_wm_workeronlinemanageEntity
    {
        [Key]
        public string id { get; set; }
        public string UserAccount { get; set; }
        public string UserName { get; set; }
        public string BelongStationId { get; set; }
        public string BelongStationName { get; set; }
        /// <summary>
        /// IpAddress is held as plain text, with no parsing or validation here.
        /// </summary>
        public string IpAddress { get; set; }
        public string param1 { get; set; }
        public string param2 { get; set; }
        public string param3 { get; set; }
        /// <summary>
        /// OnlineTime and OfficeTime are DateTime?, so a row with only OnlineTime set leaves
        /// OfficeTime null.
        /// </summary>
        public DateTime? OnlineTime { get; set; }
        public DateTime? OfficeTime { get; set; }
    }
}
