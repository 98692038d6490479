/*
 * Row with a nullable integer category id, a name and a nullable sort order.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ProductMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class CategoryModel
    {
        public int? CategoryId { get; set; }
        public string CategoryName { get; set; }
        public int? SortCode { get; set; }
    }
}
