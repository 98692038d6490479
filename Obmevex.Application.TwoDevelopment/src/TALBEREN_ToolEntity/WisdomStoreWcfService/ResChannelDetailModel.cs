/*
 * Holds one channel-detail query row as plain settable properties. Value-type members are
 * nullable, so absent flags, codes and dates stay null. Nothing here validates or relates the
 * members to each other.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreChannelDetailsService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResChannelDetailModel
    {
        public string ChannelDetailId { get; set; }
        public string ActiveChannelId { get; set; }
        /// <summary>
        /// DataCategory and DataId travel as a pair. The int distinguishes rows while the string
        /// holds the referenced id, and either may be missing.
        /// </summary>
        public int? DataCategory { get; set; }
        public string DataId { get; set; }
        public int? ActiveCategoryId { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        /// <summary>
        /// StartDate and EndDate are independently nullable. The class does not enforce that
        /// EndDate follows StartDate.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string CoverPicture { get; set; }
        public string Title { get; set; }
        public int? CategoryId { get; set; }
        public string ChannelCode { get; set; }
    }
}
