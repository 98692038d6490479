/*
 * Maps one row of the Store_ClientNotice table, a notice tied to a store with an optional validity
 * window, through Table and Column attributes. Create and Modify stamp the entity just before it
 * is written: Create for a new row and Modify for an update. Both read the current login user
 * through LoginUserInfo.Get, so they can only be called where a logged-in user can be resolved.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：终端公告表实体类
    /// </summary>
    [Table("Store_ClientNotice")]
    public class ClientNoticeEntity
    {
        #region 实体成员
        /// <summary>
        /// 公告ID
        /// </summary>
        [Column("NOTICEID")]
        public string NoticeId { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        [Column("STORECUSTOMERID")]
        public string StoreCustomerId { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        [Column("CATEGORYID")]
        public string CategoryId { get; set; }
        /// <summary>
        /// 公告标题
        /// </summary>
        [Column("NAME")]
        public string Name { get; set; }
        /// <summary>
        /// 副标题
        /// </summary>
        [Column("SUBNAME")]
        public string SubName { get; set; }
        /// <summary>
        /// 公告内容
        /// </summary>
        [Column("NOTICE")]
        public string Notice { get; set; }
        /// <summary>
        /// 日期标志（1：永久有效）
        /// </summary>
        [Column("DATEMARK")]
        public int? DateMark { get; set; }
        /// <summary>
        /// 开始日期
        /// </summary>
        [Column("STARTDATE")]
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        [Column("ENDDATE")]
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Column("TAG")]
        public string Tag { get; set; }
        /// <summary>
        /// 启用标志
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 删除标志
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建人ID
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改人ID
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }

        /// <summary>
        /// The three NotMapped properties below are not read from or written to Store_ClientNotice
        /// columns; they are filled separately, for example by a query that joins in the store and
        /// login data.
        /// </summary>
        [NotMapped]
        public string StoreCustomerName { get; set; }
        [NotMapped]
        public string CusEnCode { get; set; }
        [NotMapped]
        public string LoginName { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 插入前
        /// </summary>
        public void Create()
        {
            // Create overwrites any NoticeId already set with a new GUID string, so a caller
            // cannot choose the key of an inserted row; after Create, NoticeId is the key to
            // insert with.
            this.NoticeId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            Obmevex.Util.UserInfo userInfo = Obmevex.Util.LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // New notices start enabled (1), not deleted (0) and with SortCode 99, which
            // overwrites whatever the caller had set in these fields.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        /// 编辑前
        /// </summary>
        public void Modify(string keyValue)
        {
            // Modify sets NoticeId from keyValue rather than trusting the posted body, so the
            // update targets the row named by the key. Only the Modify* fields are stamped here;
            // the Create* fields stay as they are on the entity.
            this.NoticeId = keyValue;
            this.ModifyDate = DateTime.Now;
            Obmevex.Util.UserInfo userInfo = Obmevex.Util.LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
