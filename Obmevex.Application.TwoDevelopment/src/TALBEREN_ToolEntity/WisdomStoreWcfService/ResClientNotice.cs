/*
 * Holds one client notice row: text fields, a date window, flags and audit fields. It has no
 * behaviour. Nullable value types let absent dates and flags stay null.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreClientNoticeService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResClientNotice
    {
        public string NoticeId { get; set; }
        public string StoreCustomerId { get; set; }
        public int? CategoryId { get; set; }
        public string Name { get; set; }
        public string SubName { get; set; }
        public string Notice { get; set; }
        /// <summary>
        /// DateMark, StartDate and EndDate are each nullable. How DateMark governs the dates is
        /// decided outside this class.
        /// </summary>
        public int? DateMark { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Tag is a single string, so multiple tags, if any, share one value in a format set
        /// elsewhere.
        /// </summary>
        public string Tag { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
    }
}
