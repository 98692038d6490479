using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResActivityCouponConfigModel
    /// </summary>
    public class ResActivityCouponConfigModel
    {
        public string ActivityCenterId { get; set; }
        public string CouponMainId { get; set; }
        public string CustomerId { get; set; }
        public string CouponKey { get; set; }
        public string CouponName { get; set; }
        public string DiscountType { get; set; }
        public int? IsLimit { get; set; }
        public int? PriorityLevel { get; set; }
        public string Stackable { get; set; }
        public int? TotalQuantity { get; set; }
        public decimal? TotalAmount { get; set; }
        public int? DateMark { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
        public int? ValidDay { get; set; }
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
        public string PriceAddIds { get; set; }
        public string ProductCategoryIds { get; set; }
        public string ConsumerTags { get; set; }
        public string DistributionType { get; set; }
        public string ConditionValue { get; set; }
        public string CouponConfigId { get; set; }
        public decimal? Amount { get; set; }
        public decimal? ConditionMinAmount { get; set; }
        public string CouponId { get; set; }
        public string CouponNo { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public int? UseMark { get; set; }
        public int? ExpirationMark { get; set; }
    }
}
