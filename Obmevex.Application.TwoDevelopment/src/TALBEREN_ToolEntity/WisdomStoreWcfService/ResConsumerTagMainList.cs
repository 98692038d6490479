/*
 * Holds one tag list row that combines the tag with a detail count and display flags.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ConsumerTagMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResConsumerTagMainList
    {
        public string ConsumerTagMainId { get; set; }
        public string TagMainName { get; set; }
        /// <summary>
        /// TagDetailQty is a nullable int, so a tag with no counted details may read null instead
        /// of 0.
        /// </summary>
        public int? TagDetailQty { get; set; }
        public DateTime? CreateDate { get; set; }
        public int? SystemMark { get; set; }
        public int? ShowMark { get; set; }
    }
}
