/*
 * Maps the two dictionary tables, categories in lr_base_dataitem and their detail items in
 * lr_base_dataitemdetail, linked by F_ItemId. DataItemBLL finds a category by its code and lists
 * its details.
 */
using System;
using SqlSugar;

namespace Obmevex.Application.Base.SystemModule
{
    /// <summary>
    /// 描 述：数据字典分类（lr_base_dataitem）
    /// </summary>
    [SugarTable("lr_base_dataitem")]
    public class DataItemEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_ItemId { get; set; }
        /// <summary>分类编码</summary>
        public string F_ItemCode { get; set; }
        /// <summary>分类名称</summary>
        public string F_ItemName { get; set; }
        /// <summary>
        /// The category lookup requires 0; a null mark does not match.
        /// </summary>
        public int? F_DeleteMark { get; set; }
        /// <summary>
        /// DataItemBLL does not check this flag for categories, only for details.
        /// </summary>
        public int? F_EnabledMark { get; set; }
    }

    /// <summary>
    /// 描 述：数据字典明细（lr_base_dataitemdetail）
    /// </summary>
    [SugarTable("lr_base_dataitemdetail")]
    public class DataItemDetailEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_ItemDetailId { get; set; }
        /// <summary>分类主键</summary>
        public string F_ItemId { get; set; }
        /// <summary>上级明细</summary>
        public string F_ParentId { get; set; }
        /// <summary>项目名</summary>
        public string F_ItemName { get; set; }
        /// <summary>项目值</summary>
        public string F_ItemValue { get; set; }
        /// <summary>
        /// Details are returned in this order; nulls sort first.
        /// </summary>
        public int? F_SortCode { get; set; }
        public int? F_DeleteMark { get; set; }
        /// <summary>
        /// Only details with exactly 1 are listed.
        /// </summary>
        public int? F_EnabledMark { get; set; }
    }
}
