/*
 * Holds one coupon-related query row as settable properties with no behaviour of its own. Every
 * value-type member is nullable, so an absent number or date stays null instead of becoming 0 or
 * DateTime.MinValue. Callers must check HasValue before doing arithmetic or comparisons.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreCouponMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResActivityCouponConfigModel
    {
        public string ActivityCenterId { get; set; }
        public string CouponMainId { get; set; }
        public string CustomerId { get; set; }
        public string CouponKey { get; set; }
        public string CouponName { get; set; }
        public int? DiscountType { get; set; }
        public int? IsLimit { get; set; }
        public int? PriorityLevel { get; set; }
        public int? Stackable { get; set; }
        public int? TotalQuantity { get; set; }
        public decimal? TotalAmount { get; set; }
        /// <summary>
        /// DateMark, ValidFrom, ValidTo and ValidDay are each nullable on their own. Nothing here
        /// links them, so which of them carry values is decided by the query and the code that
        /// reads them.
        /// </summary>
        public int? DateMark { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        public int? ValidDay { get; set; }
        /// <summary>
        /// This is plain text. The class never parses it, so any JSON structure is checked only
        /// where it is read.
        /// </summary>
        public string ConditionJson { get; set; }
        public int? SortCode { get; set; }
        public string Remark { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public string ActiveName { get; set; }
        public DateTime? ActivityStartDate { get; set; }
        public DateTime? ActivityEndDate { get; set; }
        public string CouponRoleId { get; set; }
        /// <summary>
        /// These three plural-named members are single strings, so any separator between ids or
        /// tags is defined outside this class.
        /// </summary>
        public string PriceAddIds { get; set; }
        public string ProductCategoryIds { get; set; }
        public string ConsumerTags { get; set; }
        public int? DistributionType { get; set; }
        public string ConditionValue { get; set; }
        public string CouponConfigId { get; set; }
        /// <summary>
        /// Amount and ConditionMinAmount are whole-number int? while TotalAmount is decimal?, so
        /// fractional values fit only in TotalAmount.
        /// </summary>
        public int? Amount { get; set; }
        public int? ConditionMinAmount { get; set; }
        public string CouponId { get; set; }
        public string CouponNo { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public int? UseMark { get; set; }
        public int? ExpirationMark { get; set; }
    }
}
