/*
 * Holds one customer analysis row of consumer profile, clerk name, pageviews and date.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CustomerApiLogService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResCustomerAnalysisModel
    {
        public string ConsumerMainId { get; set; }
        public string NickName { get; set; }
        public string ClerkNickName { get; set; }
        public string OpenId { get; set; }
        public string HeadImgUrl { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// Pageviews is stored as a string, so it must be parsed before summing or sorting
        /// numerically.
        /// </summary>
        public string Pageviews { get; set; }
        public DateTime? CreateDate { get; set; }
    }
}
