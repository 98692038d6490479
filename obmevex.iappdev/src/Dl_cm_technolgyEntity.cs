/*
 * Maps a dl_cm_technolgy row keyed by c_TechnologyID, a name shared with a property of
 * Dl_cm_technologymaterialinfoEntity.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_cm_technolgy")]
    public class Dl_cm_technolgyEntity
    {
        [Key]
        public string c_TechnologyID { get; set; }
        public string c_TechnologyName { get; set; }
        public string c_Remark { get; set; }
        /// <summary>
        /// n_EFlag, n_Sort and d_CreateTime are nullable and start as null.
        /// </summary>
        public int? n_EFlag { get; set; }
        public int? n_Sort { get; set; }
        public DateTime? d_CreateTime { get; set; }
        public string c_CreateUserID_FK { get; set; }
        public string t_Param1 { get; set; }
        public string t_Param2 { get; set; }
        public string t_Param3 { get; set; }
        public string t_Param4 { get; set; }
        public string t_ProductLineId { get; set; }
    }
}
