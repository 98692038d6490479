/*
 * Maps the data dictionary category and detail rows through SqlSugar attributes. Each class has
 * Create, which assigns a new GUID key and creator id, name and time, and Modify, which sets the
 * key from the caller and stamps the updater. The BLL calls Create before an insert and Modify
 * before an update. The user fields come from LoginUserInfo.Get() and are null when no login user
 * is available.
 */
using System;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 数据字典分类（项目分表 ec_dataitem_序号）
    /// </summary>
    [SugarTable("ec_dataitem")]
    public class ec_dataitemEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string DataItemID { get; set; }
        /// <summary>
        /// Parent category id; "0" marks a top-level category, and the category tree is built from
        /// that root.
        /// </summary>
        public string UpDataItemID { get; set; }
        public string DataItemCode { get; set; }
        public string DataItemName { get; set; }
        public int? IsAllowEdit { get; set; }
        /// <summary>
        /// 1 means enabled; the enabledOnly filters compare with 1 exactly, and new rows default to
        /// 1 in the BLL.
        /// </summary>
        public int? IsEnabled { get; set; }
        /// <summary>
        /// Sort key for lists and trees.
        /// </summary>
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
        public string UpdateUserName { get; set; }

        public void Create()
        {
            this.DataItemID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
            // LoginUserInfo.Get() is called once per field; both reads are null-safe.
            this.CreateUserName = LoginUserInfo.Get()?.realName;
        }
        public void Modify(string keyValue)
        {
            // The key is taken from keyValue, so the update is addressed by the caller's key, not
            // by any id in the posted body.
            this.DataItemID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
            this.UpdateUserName = LoginUserInfo.Get()?.realName;
        }
    }

    /// <summary>
    /// 数据字典明细（项目分表 ec_dataitemdetail_序号），UpDataItemDetailID 成树
    /// </summary>
    [SugarTable("ec_dataitemdetail")]
    public class ec_dataitemdetailEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string DataItemDetailID { get; set; }
        /// <summary>
        /// Owning category's DataItemID.
        /// </summary>
        public string DataItemID { get; set; }
        /// <summary>
        /// Parent detail id; "0" marks a top-level detail.
        /// </summary>
        public string UpDataItemDetailID { get; set; }
        public string DataItemCode { get; set; }
        public string DataItemName { get; set; }
        public string DataItemNameEN { get; set; }
        public int? IsEnabled { get; set; }
        /// <summary>
        /// Position within the category; the BLL fills it with the current maximum plus one when it
        /// is missing.
        /// </summary>
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
        public string UpdateUserName { get; set; }
        /// <summary>所属分类的编号</summary>
        [SugarColumn(IsIgnore = true)]
        public string ItemCode { get; set; }

        /// <summary>
        /// Only the detail key is generated here; DataItemID has to be set by the caller.
        /// </summary>
        public void Create()
        {
            this.DataItemDetailID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
            this.CreateUserName = LoginUserInfo.Get()?.realName;
        }
        public void Modify(string keyValue)
        {
            this.DataItemDetailID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
            this.UpdateUserName = LoginUserInfo.Get()?.realName;
        }
    }
}
