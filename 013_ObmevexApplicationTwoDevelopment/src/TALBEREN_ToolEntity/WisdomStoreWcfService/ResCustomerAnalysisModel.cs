using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResCustomerAnalysisModel
    /// </summary>
    public class ResCustomerAnalysisModel
    {
        public string ConsumerMainId { get; set; }
        public string NickName { get; set; }
        public string ClerkNickName { get; set; }
        public string OpenId { get; set; }
        public string HeadImgUrl { get; set; }
        public string Mobile { get; set; }
        public string Pageviews { get; set; }
        public DateTime? CreateDate { get; set; }
    }
}
