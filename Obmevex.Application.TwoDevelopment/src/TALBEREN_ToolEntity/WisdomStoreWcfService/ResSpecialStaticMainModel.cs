/*
 * Holds one special-page row with its share texts, display window and content link, as plain
 * settable properties. The dates are nullable DateTime and the marks are nullable ints, so any of
 * them may be null. Nothing here checks StartDate against EndDate.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreSpecialStaticMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResSpecialStaticMainModel
    {
        public string SpecialStaticMainId { get; set; }
        public string CustomerId { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string CoverPicture { get; set; }
        public string BackPicture { get; set; }
        public int? CategoryId { get; set; }
        public string ShareLogo { get; set; }
        public string ShareTitle { get; set; }
        public string ShareDescription { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        /// <summary>
        /// ContentMark and ContentId are separate members, and this class does not require one when
        /// the other is set.
        /// </summary>
        public int? ContentMark { get; set; }
        public string ContentId { get; set; }
        public int? ProductEditMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
    }
}
