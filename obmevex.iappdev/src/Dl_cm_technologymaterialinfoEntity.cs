/*
 * Holds a dl_cm_technologymaterialinfo row keyed by t_TecholgyProcessId, followed by nine
 * NotWrited-marked properties carrying names and ids for product, channel, warehouse, equipment
 * and product line.
 */
using cd.dapper.extension;

namespace obmevex.iappdev
{
    [Table("dl_cm_technologymaterialinfo")]
    public class Dl_cm_technologymaterialinfoEntity
    {
        [Key]
        public string t_TecholgyProcessId { get; set; }
        public string c_TechnologyID { get; set; }
        public string t_MaterialId { get; set; }
        public string t_materialCode { get; set; }
        public string t_materialName { get; set; }
        /// <summary>
        /// t_quanity and t_MaterialChannel are plain ints, so an unset value reads 0; t_Sort is the
        /// only nullable int among the columns.
        /// </summary>
        public int t_quanity { get; set; }
        public int? t_Sort { get; set; }
        public string t_StationnId { get; set; }
        public string t_StationName { get; set; }
        public int t_MaterialChannel { get; set; }
        public string t_MaterialChannelName { get; set; }
        public string t_pram1 { get; set; }
        public string t_pram2 { get; set; }
        public string t_pram3 { get; set; }
        public string t_pram4 { get; set; }
        public string t_pram5 { get; set; }
        public string t_ProductLineId { get; set; }
        [NotWrited]
        public string P_ProductName { get; set; }
        /// <summary>
        /// o_OnlneChannelLocation is a string here but an int in Dl_mm_onlinematerialchannelEntity
        /// and Dl_mm_comematerialrecordEntity, so copying between them needs a conversion, and
        /// int.Parse throws on null or non-numeric text.
        /// </summary>
        [NotWrited]
        public string o_OnlneChannelLocation { get; set; }
        [NotWrited]
        public string o_OnlineId { get; set; }
        [NotWrited]
        public string w_wareHouseName { get; set; }
        [NotWrited]
        public string w_wareId { get; set; }
        [NotWrited]
        public string EquipmentName { get; set; }
        [NotWrited]
        public string EquipmentId { get; set; }
        [NotWrited]
        public string ProductLineName { get; set; }
        /// <summary>
        /// ProductlineId sits beside the column t_ProductLineId; they are separate properties, and
        /// nothing here keeps them equal.
        /// </summary>
        [NotWrited]
        public string ProductlineId { get; set; }
    }
}
