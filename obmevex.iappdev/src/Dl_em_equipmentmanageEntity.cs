/*
 * Maps a dl_em_equipmentmanage row keyed by EquipmentId, using only string properties.
 */
using cd.dapper.extension;

namespace obmevex.iappdev
{
    [Table("dl_em_equipmentmanage")]
    public class Dl_em_equipmentmanageEntity
    {
        [Key]
        public string EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public string EquipmentNumber { get; set; }
        public string EquipmentDescription { get; set; }
        public string EquipmentLocation { get; set; }
        public string ProductLineFk { get; set; }
        /// <summary>
        /// IsFeeding is a string, not a bool, so this type does not restrict it to two values.
        /// </summary>
        public string IsFeeding { get; set; }
        public string c_CrtUserID_FK { get; set; }
        public string e_Param4 { get; set; }
    }
}
