/*
 * Holds one link between a skin base record and a store customer, with enabled, delete and sort
 * marks plus audit stamps. Create and Modify fill in the key and the stamps before a save. Unlike
 * the detail entity's helpers, these also record the current login user.
 */
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：商城基类样式关联客户
    /// </summary>
    public class CommonAPPSkinLinkEntity
    {
        #region 实体成员
        /// <summary>
        /// 基类皮肤样式关联ID 主键
        /// </summary>
        /// <returns></returns>
        [Column("APPSKINLINKID")]
        public string APPSkinLinkId { get; set; }
        /// <summary>
        /// 皮肤基类ID
        /// </summary>
        /// <returns></returns>
        [Column("APPSKINID")]
        public string APPSkinId { get; set; }
        /// <summary>
        /// 客户ID
        /// </summary>
        /// <returns></returns>
        [Column("STORECUSTOMERID")]
        public string StoreCustomerId { get; set; }
        /// <summary>
        /// 是否有效
        /// </summary>
        /// <returns></returns>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 删除标记
        /// </summary>
        /// <returns></returns>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        /// <returns></returns>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        /// <returns></returns>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        /// <returns></returns>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建用户名
        /// </summary>
        /// <returns></returns>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改用户名
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // Each call makes a fresh Guid key, so calling Create on an entity that already has an
            // id replaces it.
            this.APPSkinLinkId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // The creator id and name come from whatever LoginUserInfo.Get returns, so Create
            // relies on the current login user context.
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // A new link always gets EnabledMark 1, DeleteMark 0 and SortCode 99, whatever values
            // were set before Create.
            this.SortCode = 99;

        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key passed in overwrites any id already on the entity, so the row updated is the
            // one named by keyValue.
            this.APPSkinLinkId = keyValue;
            this.ModifyDate = DateTime.Now;
            // Only the Modify fields are stamped here; the Create fields are left as the caller
            // supplied them.
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
