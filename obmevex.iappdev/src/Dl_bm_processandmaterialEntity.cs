/*
 * Represents a dl_bm_processandmaterial row with m_materialProcessID marked Key, followed by five
 * NotWrited-marked properties, four of which repeat names used by
 * Dl_bm_productmodelandprocessEntity.
 */
using cd.dapper.extension;

namespace obmevex.iappdev
{
    [Table("dl_bm_processandmaterial")]
    public class Dl_bm_processandmaterialEntity
    {
        [Key]
        public string m_materialProcessID { get; set; }
        public string t_TecholgyProcessIdFK { get; set; }
        public string t_MaterialId { get; set; }
        public string t_materialCode { get; set; }
        public string t_materialName { get; set; }
        /// <summary>
        /// t_quanity is a plain int, so 0 and never-set look the same, while t_Sort, t_JointQuantiy
        /// and t_MaterialChannel are int? and can be null.
        /// </summary>
        public int t_quanity { get; set; }
        public int? t_Sort { get; set; }
        public string t_IsJointMaterial { get; set; }
        public int? t_JointQuantiy { get; set; }
        public int? t_MaterialChannel { get; set; }
        public string t_MaterialChannelName { get; set; }
        /// <summary>
        /// t_IsTightened, t_TightValue and t_IsServo are strings here, whereas
        /// Dl_bb_configurationtableEntity holds similar values as int? and double?, so moving data
        /// between them needs a conversion.
        /// </summary>
        public string t_IsTightened { get; set; }
        public string t_TightValue { get; set; }
        public string t_IsServo { get; set; }
        public string t_Servo1 { get; set; }
        public string t_Servo2 { get; set; }
        public string t_ProductLineId { get; set; }
        /// <summary>
        /// The NotWrited attribute sets these five apart from the properties above; c_sort among
        /// them is a non-nullable int and defaults to 0.
        /// </summary>
        [NotWrited]
        public string c_StationID_FK { get; set; }
        [NotWrited]
        public string c_CurrentProcessID_FK { get; set; }
        [NotWrited]
        public int c_sort { get; set; }
        [NotWrited]
        public string c_TechnologyID_FK { get; set; }
        [NotWrited]
        public string c_ProcessName { get; set; }
    }
}
