/*
 * SqlSugar entity for the lr_nwf_flowclassify table: each property maps to the column named in its
 * attribute, and FlowClassifyID is the primary key. Create gives a new record a fresh GUID string
 * key, and Modify puts a known key back before an update.
 */
using System;
using SqlSugar;

namespace Obmevex.Application.WorkFlow
{
    /// <summary>
    /// 描 述：流程分类
    /// </summary>
    [SugarTable("lr_nwf_flowclassify")]
    public class NWFSchemeCategoryEntity
    {
        #region 实体成员
        /// <summary>
        /// 自然主键
        /// </summary>
        [SugarColumn(ColumnName = "FLOWCLASSIFYID",IsPrimaryKey=true)]
        public string FlowClassifyID { get; set; }
        /// <summary>
        /// The column name is given in upper case, as for the other columns here, rather than taken
        /// from the property name.
        /// </summary>
        [SugarColumn(ColumnName = "CLASSIFYNAME")]
        public string ClassifyName { get; set; }
        /// <summary>
        /// 项目Id
        /// </summary>
        [SugarColumn(ColumnName = "PROJECTID")]
        public string ProjectId { get; set; }
        /// <summary>
        /// 参数类型Fixda/主数据
        /// </summary>
        [SugarColumn(ColumnName = "PlantType")]
        public string PlantType { get; set; }
        /// <summary>
        /// Nullable, so a row with no order value loads as null rather than 0.
        /// </summary>
        [SugarColumn(ColumnName = "OrderID")]
        public int? OrderID { get; set; }
        /// <summary>
        /// 说明
        /// </summary>
        [SugarColumn(ColumnName = "REMARK")]
        public string Remark { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        [SugarColumn(ColumnName = "CREATEUSERID")]
        public string CreateUserID { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [SugarColumn(ColumnName = "CREATETIME")]
        public DateTime? CreateTime { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        [SugarColumn(ColumnName = "UPDATEUSERID")]
        public string UpdateUserID { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [SugarColumn(ColumnName = "UPDATETIME")]
        public DateTime? UpdateTime { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 新建调用
        /// </summary>
        public void Create()
        {
            // Overwrites any existing key, so call this only for records that are about to be
            // inserted.
            this.FlowClassifyID = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// 编辑调用
        /// </summary>
        /// <param name="keyValue"></param>
        public void Modify(string keyValue)
        {
            // Sets the key from outside the entity so that an update by primary key reaches the
            // intended row.
            this.FlowClassifyID = keyValue;
        }
        #endregion
    }
}
