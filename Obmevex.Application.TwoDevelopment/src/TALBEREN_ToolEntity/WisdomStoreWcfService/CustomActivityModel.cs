/*
 * Carries one custom activity row as plain properties with no logic. Ids and texts are strings.
 * Numeric marks and types are nullable ints and dates are nullable DateTime, so null means no
 * value was given rather than zero. CategoryId is an int here, while the other ids are strings.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreCustomSpecialMainProxy 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class CustomActivityModel
    {
        public string SpecialMainId { get; set; }
        public string CustomerId { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string CoverPicture { get; set; }
        public int? CategoryId { get; set; }
        public string ActivityType { get; set; }
        public int? DiscountType { get; set; }
        public string StyleMainId { get; set; }
        /// <summary>
        /// Holds style settings as raw JSON text. Nothing here parses or checks it.
        /// </summary>
        public string StyleExtendJson { get; set; }
        public string ShareLogo { get; set; }
        public string ShareTitle { get; set; }
        public string ShareDescription { get; set; }
        /// <summary>
        /// StartDate and EndDate are independent nullable values, and the class does not enforce
        /// their order.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? SortCode { get; set; }
        public int? ProductEditMark { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public string ChannelCode { get; set; }
        public string ActiveChannelId { get; set; }
        public string and { get; set; }
    }
}
