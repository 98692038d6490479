/*
 * Holds one browse-log query row that joins visitor profile fields with the visited item. All
 * members are settable and have no logic.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CustomerApiLogService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResBrowseHistory
    {
        public string ConsumerMainId { get; set; }
        public string ApiLogId { get; set; }
        /// <summary>
        /// Category is a nullable int, so rows without a category come back as null rather than 0.
        /// </summary>
        public int? Category { get; set; }
        public string VisitorId { get; set; }
        public string Avatar { get; set; }
        public string WechatNickName { get; set; }
        public string NickName { get; set; }
        public string ProductId { get; set; }
        public DateTime? CreateDate { get; set; }
    }
}
