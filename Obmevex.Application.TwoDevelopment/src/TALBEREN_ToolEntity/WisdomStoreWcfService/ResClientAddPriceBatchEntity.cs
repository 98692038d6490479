/*
 * Holds one add-price batch row: a band of search bounds with the add-price category, value and
 * rule attached to it, plus audit fields. All members are settable with no validation. Value types
 * are nullable, so a missing bound or value reads as null.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreClientAddPriceBatchService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResClientAddPriceBatchEntity
    {
        public string ClientAddPriceBatchId { get; set; }
        public string ClientAddPriceId { get; set; }
        public string PriceSonAddId { get; set; }
        public string PriceSonAddName { get; set; }
        /// <summary>
        /// StartSearch and EndSearch are separately nullable decimals. Any ordering or
        /// inclusiveness between them is applied by the code that reads the row.
        /// </summary>
        public decimal? StartSearch { get; set; }
        public decimal? EndSearch { get; set; }
        public int? AddPriceCategory { get; set; }
        public decimal? AddPriceValue { get; set; }
        public int? AddPriceRuleMark { get; set; }
        public int? AddPriceRuleValue { get; set; }
        /// <summary>
        /// ExtendedSearchA through ExtendedSearchH are eight free string slots with no typed
        /// meaning in this class.
        /// </summary>
        public string ExtendedSearchA { get; set; }
        public string ExtendedSearchB { get; set; }
        public string ExtendedSearchC { get; set; }
        public string ExtendedSearchD { get; set; }
        public string ExtendedSearchE { get; set; }
        public string ExtendedSearchF { get; set; }
        public string ExtendedSearchG { get; set; }
        public string ExtendedSearchH { get; set; }
        public string Note { get; set; }
        public int? SortCode { get; set; }
        /// <summary>
        /// This member is spelled EnableMark here, not EnabledMark as in sibling rows. Code copying
        /// values between these types must match each spelling.
        /// </summary>
        public int? EnableMark { get; set; }
        public int? DeleteMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
    }
}
