/*
 * Holds a dl_mm_hiscomematerialmanage row with an int? key h_commaterialId marked IKey; twelve of
 * its columns repeat those of Dl_mm_comematerialrecordEntity with the l_ prefix changed to h_.
 */
using cd.dapper.extension;
using System;

namespace obmevex.iappdev
{
    [Table("dl_mm_hiscomematerialmanage")]
    public class Dl_mm_hiscomematerialmanageEntity
    {
        [IKey]
        public int? h_commaterialId { get; set; }
        /// <summary>
        /// I_LoadingIdFK is a string, the same type as the l_LoadingId key of
        /// Dl_mm_comematerialrecordEntity.
        /// </summary>
        public string I_LoadingIdFK { get; set; }
        public string h_MaterialId { get; set; }
        public string h_MaterialName { get; set; }
        public string h_MaterialType { get; set; }
        public string h_MaterialBatchCode { get; set; }
        public string h_MaterialNumber { get; set; }
        public string h_SupplyCompany { get; set; }
        public string h_SupplyCompanyCode { get; set; }
        public int? h_Quantity { get; set; }
        public DateTime? h_CreateTime { get; set; }
        public string h_CreatorId { get; set; }
        public string h_CreatorUser { get; set; }
        public string h_StationID { get; set; }
        /// <summary>
        /// tags1 and tag2 are strings, while the ElectronicLabel fields on
        /// Dl_mm_comematerialrecordEntity are int?, so copying them needs a conversion.
        /// </summary>
        public string tags1 { get; set; }
        public string tag2 { get; set; }
        public string channelLocationFK { get; set; }
        /// <summary>
        /// offtime is nullable and stays null unless set.
        /// </summary>
        public DateTime? offtime { get; set; }
        public string param5 { get; set; }
    }
}
