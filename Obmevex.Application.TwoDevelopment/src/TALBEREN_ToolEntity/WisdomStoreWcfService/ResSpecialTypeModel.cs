/*
 * Holds one type row under a special page, linked by SpecialMainId, with nullable marks and a
 * nullable sort order and no logic. DataCategory is a nullable int whose values are not restricted
 * here.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreSpecialTypeService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResSpecialTypeModel
    {
        public string SpecialTypeId { get; set; }
        public string SpecialMainId { get; set; }
        public string TypeName { get; set; }
        public int? DataCategory { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
    }
}
