/*
 * Holds one app advertisement row: a file URL with JSON text for its parameters and coordinates, a
 * link, counters, flags and audit fields. All members are settable with no logic. Nullable value
 * types leave absent flags null.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CommonAPPADService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResCommonAPPAD
    {
        public string APPADId { get; set; }
        public string StoreCustomerId { get; set; }
        public string Title { get; set; }
        public int? CategoryId { get; set; }
        public int? GlobalMark { get; set; }
        public string FileUrl { get; set; }
        /// <summary>
        /// FileParameterJson and FileCoordinateJson are raw strings. Nothing here parses them.
        /// </summary>
        public string FileParameterJson { get; set; }
        public string FileCoordinateJson { get; set; }
        public string ADLinkUrl { get; set; }
        /// <summary>
        /// ADLinkMark is an int flag stored apart from ADLinkUrl, so a URL can be present whatever
        /// the flag holds.
        /// </summary>
        public int? ADLinkMark { get; set; }
        public int? BrowseNums { get; set; }
        public int? ShopMark { get; set; }
        public int? SystemMark { get; set; }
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
        /// UserId is separate from CreateUserId and ModifyUserId. All three are independent
        /// strings.
        /// </summary>
        public string UserId { get; set; }
    }
}
