/*
 * Describes a dl_bm_productmodelandprocess row keyed by c_TechPcsID;
 * Dl_bm_processandmaterialEntity reuses four of these property names under NotWrited.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_bm_productmodelandprocess")]
    public class Dl_bm_productmodelandprocessEntity
    {
        [Key]
        public string c_TechPcsID { get; set; }
        public string c_TechnologyID_FK { get; set; }
        public string c_StationID_FK { get; set; }
        public string c_CurrentProcessID_FK { get; set; }
        /// <summary>
        /// c_sort is non-nullable and defaults to 0, whereas n_IsFirst, n_IsLast and n_EFlag are
        /// int? and default to null.
        /// </summary>
        public int c_sort { get; set; }
        public int? n_IsFirst { get; set; }
        public int? n_IsLast { get; set; }
        public string c_Para1 { get; set; }
        public string c_Para2 { get; set; }
        public string c_Para3 { get; set; }
        public string c_Para4 { get; set; }
        public string c_Para5 { get; set; }
        public string c_Remark { get; set; }
        public int? n_EFlag { get; set; }
        public DateTime? d_CreateTime { get; set; }
        public string c_CreateUserID_FK { get; set; }
    }
}
