/*
 * Maps one row of Store_FunctionalConfig onto properties through column attributes, and stamps the
 * row's key and audit fields before it is written. The service calls Create before an insert and
 * Modify before an update, so callers do not set the key or the dates themselves. Two extra
 * properties carry joined module data for list views and are kept out of the table mapping.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System;
using Dapper;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 功能配置实体
    /// </summary>
    [Table("Store_FunctionalConfig")]
    public class FunctionalConfigEntity
    {
        /// <summary>
        /// Primary key, a GUID string filled by Create on insert; Modify and DeleteEntity match
        /// rows on it.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("FUNCTIONALCONFIGID")]
        public string FunctionalConfigId { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("MODULECONFIGID")]
        public string ModuleConfigId { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("ENTRYCODE")]
        public string EntryCode { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("FUNCCODE")]
        public string FuncCode { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("FUNCNAME")]
        public string FuncName { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("APPPROJECTID")]
        public int? AppProjectId { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("FUNCTIONALMODE")]
        public int? FunctionalMode { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("FUNCTIONALVALUE")]
        public string FunctionalValue { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("PICTUREURL")]
        public string PictureUrl { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("SYSTEMMARK")]
        public int? SystemMark { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("PLUSMARK")]
        public int? PlusMark { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("ENABLEMARK")]
        public int? EnableMark { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("SORTCODE")]
        public int? SortCode { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("FLEXWIDTH")]
        public int? FlexWidth { get; set; }

        /// <summary>
        /// 临时-- 模块Name   用于列表
        /// </summary>

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string ModuleName { get; set; }


        /// <summary>
        /// Like ModuleName, this is filled only when GetPageList joins Store_ModuleConfig and
        /// aliases a.ModuleCode to this name; other reads leave it null.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string ModuleCode { get; set; }








        /// <summary>
        /// Gives a new row its identity: Guid.NewGuid().ToString() yields a 36-character hyphenated
        /// string and replaces any key the caller set. CreateDate is local server time, and the
        /// user id and real name come from the current login through LoginUserInfo.Get().
        /// </summary>
        public void Create()
        {
            this.FunctionalConfigId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            var userInfo = Obmevex.Util.LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
        }

        /// <summary>
        /// Copies the given key onto the entity so the update targets that row, and sets ModifyDate
        /// to local time; the create fields keep whatever values the caller supplied.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.FunctionalConfigId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
