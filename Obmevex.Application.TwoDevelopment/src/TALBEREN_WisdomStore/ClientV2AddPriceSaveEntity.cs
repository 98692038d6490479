using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 功能：客户端V2加价方案接口实体
    /// 日期：2023/2/24
    /// </summary>
    public class ClientV2AddPriceSaveEntity
    {
        #region // 用户自定义 开始区 //

        #endregion

        #region // 删除以下代码修改来源 开始区 //

        /// <summary>
        ///  AddPriceSaveId Get 和 Set 
        /// </summary>
        [Column("ADDPRICESAVEID")]
        public string AddPriceSaveId { get; set; }

        /// <summary>
        ///  SaveName Get 和 Set 
        /// </summary>
        [Column("SAVENAME")]
        public string SaveName { get; set; }

        /// <summary>
        ///  AppId Get 和 Set 
        /// </summary>
        [Column("APPID")]
        public int? AppId { get; set; }

        /// <summary>
        ///  CustomerId Get 和 Set 
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }

        /// <summary>
        ///  Note Get 和 Set 
        /// </summary>
        [Column("NOTE")]
        public string Note { get; set; }

        /// <summary>
        ///  SortCode Get 和 Set 
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }

        /// <summary>
        ///  VersionId Get 和 Set 
        /// </summary>
        [Column("VERSIONID")]
        public int? VersionId { get; set; }

        /// <summary>
        ///  ReferenceId Get 和 Set 
        /// </summary>
        [Column("REFERENCEID")]
        public string ReferenceId { get; set; }

        /// <summary>
        ///  SystemMark Get 和 Set 
        /// </summary>
        [Column("SYSTEMMARK")]
        public int? SystemMark { get; set; }

        /// <summary>
        ///  EnabledMark Get 和 Set 
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }

        /// <summary>
        ///  CreateDate Get 和 Set 
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        ///  CreateUserId Get 和 Set 
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }

        /// <summary>
        ///  CreateUserName Get 和 Set 
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }

        /// <summary>
        ///  ModifyDate Get 和 Set 
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        ///  ModifyUserId Get 和 Set 
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }

        /// <summary>
        ///  ModifyUserName Get 和 Set 
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // A new plan gets a fresh GUID key, is enabled, starts at version 1, system mark 0 and
            // app 1; callers that need other values must set them after Create().
            this.AddPriceSaveId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
            this.VersionId = 1;
            this.SystemMark = 0;
            this.AppId = 1;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // Modify only replaces the key and stamps ModifyDate; the create fields keep whatever
            // the caller left in them.
            this.AddPriceSaveId = keyValue;
            this.ModifyDate = DateTime.Now;
        }

        #endregion
    }
}
