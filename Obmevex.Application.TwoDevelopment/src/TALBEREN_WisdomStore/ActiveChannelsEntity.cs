/*
 * Maps one row of Store_ActiveChannels to properties through the Table and Column attributes, and
 * fills the system-managed fields before the row is written. Create prepares a new row: it assigns
 * a fresh key, stamps the creation time and the current login user, and sets the enabled and
 * deletion marks. Modify only sets the key, so the object can then be used to update an existing
 * row.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：活动渠道
    /// </summary>
    [Table("Store_ActiveChannels")]
    public class ActiveChannelsEntity
    {
        #region 实体成员
        /// <summary>
        /// 渠道ID
        /// </summary>
        [Column("ACTIVECHANNELID")]
        public string ActiveChannelId { get; set; }
        /// <summary>
        /// 渠道编码
        /// </summary>
        [Column("CHANNELCODE")]
        public string ChannelCode { get; set; }
        /// <summary>
        /// 类别
        /// </summary>
        [Column("CATEGORYID")]
        public int? CategoryId { get; set; }
        /// <summary>
        /// 客户ID
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 渠道名称
        /// </summary>
        [Column("CHANNELNAME")]
        public string ChannelName { get; set; }
        /// <summary>
        /// 启用标识
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建人id
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人名称
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
        /// 扩展新增操作
        /// </summary>
        public void Create()
        {
            // A new GUID string is made on each call, so calling Create twice on the same object
            // gives it a different key each time.
            this.ActiveChannelId =Guid.NewGuid().ToString();
            // DateTime.Now gives the server's local time, not UTC.
            this.CreateDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // Create always overwrites both marks, whatever the caller set: a new channel starts
            // enabled (1) and not deleted (0).
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // The sort code is the only field here that keeps a value the caller supplied; when
            // IsEmpty reports none, it falls back to 99.
            if (this.SortCode.IsEmpty())
            {
                this.SortCode = 99;
            }
        }
        /// <summary>
        /// 扩展修改操作
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key is set here; the creation fields and marks stay as the caller supplied
            // them, because this path does not run Create's defaults.
            this.ActiveChannelId = keyValue;
        }
        #endregion
    }
}
