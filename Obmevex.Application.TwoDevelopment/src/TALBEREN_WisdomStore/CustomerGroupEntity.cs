/*
 * Holds one row of the Store_CustomerGroup table, each property bound to a column by its Column
 * attribute, and stamps audit fields before the row is written. Create fills the key, creation
 * time, creator and a default sort code for an insert. Modify sets the key and the modifier fields
 * for an update. Both read the current user through LoginUserInfo.Get, so they need a logged-in
 * context. The service's SaveEntity calls exactly one of them before the repository write.
 */
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：智慧门店客户群组实体类
    /// </summary>
    [Table("Store_CustomerGroup")]
    public class CustomerGroupEntity
    {
        #region 实体成员
        /// <summary>
        /// 群组主键
        /// </summary>
        [Column("GROUPID")]
        public string GroupId { get; set; }
        /// <summary>
        /// 分类Id
        /// </summary>
        [Column("CATEGORYID")]
        public int? CategoryId { get; set; }
        /// <summary>
        /// 编号
        /// </summary>
        [Column("ENCODE")]
        public string EnCode { get; set; }
        /// <summary>
        /// 群组标题
        /// </summary>
        [Column("TITLE")]
        public string Title { get; set; }
        /// <summary>
        /// 门店Id
        /// </summary>
        [Column("DATAID")]
        public string DataId { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Column("DESCRIPTION")]
        public string Description { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 是否有效
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改用户名
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        /// <summary>
        /// 创建用户名
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// Prepares a new row. EnCode is left alone here, so a code supplied by the caller
        /// survives, and SaveEntity fills an empty one afterwards.
        /// </summary>
        public void Create()
        {
            // A fresh GUID string is the key on every call, so any GroupId the caller set is
            // overwritten, and calling Create twice yields two different keys.
            this.GroupId = Guid.NewGuid().ToString();
            // Local server time, not UTC, is stored.
            this.CreateDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // Always 99, replacing any sort code sent by the caller.
            this.SortCode = 99;
        }
        /// <param name="keyValue"></param>
        public void Modify(string keyValue)
        {
            // The key comes from the caller's keyValue, not from the entity body, so the update
            // targets the row named by keyValue. The create fields are not touched here.
            this.GroupId = keyValue;
            this.ModifyDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
