using System;
using SqlSugar;

namespace Obmevex.Application.WorkFlow
{
    /// <summary>
    /// 描 述：不同专业申报表
    /// </summary>
    [SugarTable("SELREREX_BIMCD_CapitalRaising")]
    public class SELREREX_BIMCD_CapitalRaisingEntity
    {
        #region 实体成员
        /// <summary>
        /// Record id, set by Create as a new GUID string or by Modify from the given key.
        /// </summary>
        [SugarColumn(ColumnName = "CAPITALRAISINGID", IsPrimaryKey = true)]
        public string CapitalRaisingID { get; set; }
        /// <summary>
        /// 工作流实例主键
        /// </summary>
        [SugarColumn(ColumnName = "PROCESSID")]
        public string ProcessId { get; set; }
        /// <summary>
        /// 申报模型文件ID
        /// </summary>
        [SugarColumn(ColumnName = "MODELFILEID")]
        public string ModelFileID { get; set; }
        /// <summary>
        /// 审批意见记录
        /// </summary>
        [SugarColumn(ColumnName = "APPROVALREMARK")]
        public string ApprovalReMark { get; set; }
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
        /// <summary>
        /// 本次申报专业ID
        /// </summary>
        [SugarColumn(ColumnName = "CAPITALRAISINGMAJORCODE")]
        public string CapitalRaisingMajorCode { get; set; }
        /// <summary>
        /// 需要xx专业审核
        /// </summary>
        [SugarColumn(ColumnName = "REVIEWMAJORCODE")]
        public string ReviewMajorCode { get; set; }
        /// <summary>
        /// 本次申报人角色
        /// </summary>
        [SugarColumn(ColumnName = "CAPITALRAISINGROLE")]
        public string CapitalRaisingRole { get; set; }
        /// <summary>
        /// 角色用户队列
        /// </summary>
        [SugarColumn(ColumnName = "ROLEUSERLIST")]
        public string RoleUserList { get; set; }

        #endregion

        #region 扩展操作
        /// <summary>
        /// 新建调用
        /// </summary>
        public void Create()
        {
            // Must be called before inserting a new record, because SaveEntity's insert path does
            // not set the id.
            this.CapitalRaisingID = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// 编辑调用
        /// </summary>
        /// <param name="keyValue"></param>
        public void Modify(string keyValue)
        {
            this.CapitalRaisingID = keyValue;
        }
        #endregion

        /// <summary>
        /// 模型文件名称
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string ModelFileName {get; set;}
        /// <summary>
        /// 模型路径
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string FullPath { get; set; }
        /// <summary>
        /// 项目ID
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string ProjectId { get; set; }
        /// <summary>
        /// 项目名称
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string ProjectName { get; set; }
        [SugarColumn(IsIgnore = true)]
        public string LayerID { get; set; }
        [SugarColumn(IsIgnore = true)]
        public string ModelFilePath { get; set; }

        /// <summary>
        /// 立项专业名称
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string CapitalRaisingMajorName {get; set;}
        /// <summary>
        /// 工作流实例是否完成
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public int IsFinished { get; set; }
    }
}
