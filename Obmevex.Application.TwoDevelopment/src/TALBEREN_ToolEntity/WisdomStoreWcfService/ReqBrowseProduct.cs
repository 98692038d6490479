/*
 * Carries browse query inputs. ProductIds is a single string rather than a list, and the date
 * bounds are nullable.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ReqBrowseProduct 的参数或结果（成员取自调用处）
    /// </summary>
    public class ReqBrowseProduct
    {
        public int? Category { get; set; }
        public string CustomerId { get; set; }
        public int? DateType { get; set; }
        public DateTime? EndDate { get; set; }
        public string ProductIds { get; set; }
        public DateTime? StartDate { get; set; }
        public string VisitorId { get; set; }
    }
}
