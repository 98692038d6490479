using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResSingleItemAnalysisModel
    /// </summary>
    public class ResSingleItemAnalysisModel
    {
        public string ProductId { get; set; }
        public string Title { get; set; }
        public string CoverPicture { get; set; }
        public string Pageviews { get; set; }
        public int? SortCode { get; set; }
    }
}
