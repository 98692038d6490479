/*
 * Maps one row of the Store_ActivityContent table to properties and prepares a row for saving. The
 * service calls Create before an insert: it assigns a new GUID key, stamps the creation time and
 * the current login user, and marks the row enabled and not deleted. It calls Modify before an
 * update: it forces the key to the given value and stamps the modify time and user. Neither method
 * touches the database; they only fill fields on the instance that the caller then writes.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;
using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// The Table and Column attributes from System.ComponentModel.DataAnnotations.Schema name the
    /// table and every column explicitly. Renaming a property therefore leaves the column it binds
    /// to unchanged.
    /// </summary>
    [Table("Store_ActivityContent")]
    public class ActivityContentEntity
    {
        /// <summary>
        /// 主键
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CONTENTID")]
        public string ContentId { get; set; }
        /// <summary>
        /// 内容编码
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CODENO")]
        public string CodeNo { get; set; }
        /// <summary>
        /// 分类编码
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CATEGORYID")]
        public string CategoryId { get; set; }
        /// <summary>
        /// 标题
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("TITLE")]
        public string Title { get; set; }
        /// <summary>
        /// 封面(APP)
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("COVERPICTURE")]
        public string CoverPicture { get; set; }
        /// <summary>
        /// 封面(PC)
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("COVERWEBPICTURE")]
        public string CoverWebPicture { get; set; }
        /// <summary>
        /// 富文本(APP)
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CONTENTAPP")]
        public string ContentAPP { get; set; }
        /// <summary>
        /// 富文本(PC)
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CONTENTAPPWEB")]
        public string ContentAPPWeb { get; set; }
        /// <summary>
        /// 是否可用
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 删除标志
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人名
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改人名
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }

        /// <summary>
        /// 预处理添加
        /// </summary>
        public void Create()
        {
            // A new GUID string in the default 36-character hyphenated form becomes the key,
            // replacing any key the caller set, so Create belongs only to new rows.
            this.ContentId = Guid.NewGuid().ToString();
            // DateTime.Now is the server's local clock, not UTC; ModifyDate in Modify uses the
            // same clock.
            this.CreateDate = DateTime.Now;
            // The login user is read once, and both its id and real name are copied from that one
            // object, so the two creator fields always describe the same user.
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // New rows start enabled (1) and not deleted (0). The style query GetStyleList in
            // StoreSpecialStyleMainService likewise keeps only rows with EnabledMark = 1.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // Like the style entities, SortCode defaults to 99 only when the caller
            // supplied no value.
            this.SortCode = this.SortCode ?? 99;
        }
        /// <summary>
        /// 预处理修改
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from the argument and overrides any key in the posted entity, so the
            // update targets the row named by keyValue.
            this.ContentId = keyValue;
            // Only the modify fields are stamped here; the create fields keep whatever the
            // caller's entity holds.
            this.ModifyDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
    }
}
