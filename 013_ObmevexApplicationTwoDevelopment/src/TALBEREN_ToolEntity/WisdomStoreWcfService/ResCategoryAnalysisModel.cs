using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResCategoryAnalysisModel
    /// </summary>
    public class ResCategoryAnalysisModel
    {
        public string CategoryName { get; set; }
        public string CraftName { get; set; }
        public int? MaterialCategory { get; set; }
        public string Pageviews { get; set; }
        public int? SortCode { get; set; }
    }
}
