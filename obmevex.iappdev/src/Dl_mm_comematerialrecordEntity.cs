/*
 * Maps a dl_mm_comematerialrecord row keyed by l_LoadingId and adds six NotWrited-marked
 * properties for the online channel, equipment and product line.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_mm_comematerialrecord")]
    public class Dl_mm_comematerialrecordEntity
    {
        [Key]
        public string l_LoadingId { get; set; }
        public string l_MaterialId { get; set; }
        public string l_MaterialName { get; set; }
        public string l_MaterialType { get; set; }
        public string l_MaterialBatchCode { get; set; }
        public string l_MaterialNumber { get; set; }
        public string l_SupplyCompany { get; set; }
        public string l_SupplyCompanyCode { get; set; }
        /// <summary>
        /// l_Quantity is int?, so a record without a count holds null.
        /// </summary>
        public int? l_Quantity { get; set; }
        public DateTime? l_CreateTime { get; set; }
        public string l_CreatorId { get; set; }
        public string l_CreatorUser { get; set; }
        public string l_StationID { get; set; }
        /// <summary>
        /// ElectronicLabel1 and ElectronicLabel2 are int?, with the same names and types as in
        /// Dl_mm_onlinematerialchannelEntity, so they copy across directly.
        /// </summary>
        public int? ElectronicLabel1 { get; set; }
        public int? ElectronicLabel2 { get; set; }
        public string channelLocationFK { get; set; }
        public string param4 { get; set; }
        public string param5 { get; set; }
        [NotWrited]
        public string o_OnlineId { get; set; }
        /// <summary>
        /// o_OnlneChannelLocation is a non-nullable int, so it reads 0 when never set, which cannot
        /// be told apart from a real location 0.
        /// </summary>
        [NotWrited]
        public int o_OnlneChannelLocation { get; set; }
        [NotWrited]
        public string EquipmentId { get; set; }
        [NotWrited]
        public string EquipmentName { get; set; }
        [NotWrited]
        public string ProductlineId { get; set; }
        [NotWrited]
        public string ProductLineName { get; set; }
    }
}
