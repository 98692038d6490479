/*
 * Holds one product's page-view figure for single-item analysis. Pageviews is a string, so sorting
 * or summing it needs parsing first.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CustomerApiLogService 查询结果的一行（成员取自查询的列与调用处）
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
