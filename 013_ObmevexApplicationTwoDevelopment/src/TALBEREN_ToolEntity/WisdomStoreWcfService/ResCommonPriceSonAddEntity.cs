using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResCommonPriceSonAddEntity
    /// </summary>
    public class ResCommonPriceSonAddEntity
    {
        public string PriceSonAddId { get; set; }
        public string PriceAddId { get; set; }
        public string PriceSonAddEnCode { get; set; }
        public string PriceSonAddName { get; set; }
        public int? AddPriceCategory { get; set; }
        public string StartSearch { get; set; }
        public string EndSearch { get; set; }
        public string AddPriceValue { get; set; }
        public string Note { get; set; }
        public int? EnableMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
    }
}
