/*
 * Maps a dl_mm_onlinematerialchannel row keyed by o_OnlineId, with four NotWrited-marked
 * properties for equipment and product-line names and ids.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_mm_onlinematerialchannel")]
    public class Dl_mm_onlinematerialchannelEntity
    {
        [Key]
        public string o_OnlineId { get; set; }
        public string o_MaterialName { get; set; }
        public string o_MaterialType { get; set; }
        public string o_MaterialNumber { get; set; }
        /// <summary>
        /// o_OnlneChannelLocation is a non-nullable int, so a new instance reads 0 until set; the
        /// same name is an int in Dl_mm_comematerialrecordEntity but a string in
        /// Dl_cm_technologymaterialinfoEntity.
        /// </summary>
        public int o_OnlneChannelLocation { get; set; }
        public DateTime? o_CreateTime { get; set; }
        /// <summary>
        /// o_CreateTime and o_OfficeTime are both DateTime? and start as null.
        /// </summary>
        public DateTime? o_OfficeTime { get; set; }
        public string o_StationFK { get; set; }
        public string o_StationName { get; set; }
        public string param1 { get; set; }
        public string param2 { get; set; }
        public string param3 { get; set; }
        public string o_SerialNo { get; set; }
        /// <summary>
        /// ElectronicLabel1 and ElectronicLabel2 are int?, and each can be null on its own.
        /// </summary>
        public int? ElectronicLabel1 { get; set; }
        public int? ElectronicLabel2 { get; set; }
        public string c_CreateUserID_FK { get; set; }
        [NotWrited]
        public string EquipmentName { get; set; }
        [NotWrited]
        public string EquipmentId { get; set; }
        [NotWrited]
        public string ProductlineId { get; set; }
        [NotWrited]
        public string ProductLineName { get; set; }
    }
}
