/*
 * Maps dl_bm_process rows to properties, with c_ProcessID marked Key.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_bm_process")]
    public class Dl_bm_processEntity
    {
        [Key]
        public string c_ProcessID { get; set; }
        public string c_ProcessCode { get; set; }
        public string c_ProcessName { get; set; }
        public string c_Remark { get; set; }
        public int? n_EFlag { get; set; }
        public DateTime? d_CreateTime { get; set; }
        public string c_CreateUserID_FK { get; set; }
        /// <summary>
        /// p_sort is a non-nullable int, unlike n_EFlag, so an instance built without it reads 0
        /// rather than null.
        /// </summary>
        public int p_sort { get; set; }
        public string parameter2 { get; set; }
    }
}
