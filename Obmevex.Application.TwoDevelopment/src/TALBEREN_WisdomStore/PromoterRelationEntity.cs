/*
 * Entity mapped to the Client_PromoterRelation table, linking a user to a customer with an
 * operator type and delete and enable flags. Create and Modify prepare an instance for insert or
 * update by setting the key, the timestamp and the acting user's id and real name. Both read the
 * current login through LoginUserInfo.Get, so they must run where a logged-in user is available.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2024-11-09 14:39
    /// 描 述：导购关系
    /// </summary>
    [Table("Client_PromoterRelation")]
    public class PromoterRelationEntity
    {
        #region Model
        /// <summary>
        /// 主键
        /// </summary>
        [Column("PROMOTERRELATIONID")]
        public string PromoterRelationId { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        [Column("USERID")]
        public string UserId { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        [Column("USERNAME")]
        public string UserName { get; set; }
        /// <summary>
        /// 客户ID
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        [Column("CUSTOMERNAME")]
        public string CustomerName { get; set; }
        /// <summary>
        /// 操作类型
        /// </summary>
        [Column("OPERATORTYPE")]
        public int? OperatorType { get; set; }
        /// <summary>
        /// 删除标志
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 启用标志
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 创建
        /// </summary>
        public void Create()
        {
            // Create always replaces the key with a new GUID, even if the caller already set one.
            this.PromoterRelationId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;

            // The current user's details are read at call time. If no user is logged in, the
            // result of Get decides whether the next lines fail.
            UserInfo UserInfo = LoginUserInfo.Get();
            this.CreateUserId = UserInfo.userId;
            this.CreateUserName = UserInfo.realName;

            // New relations start enabled and not deleted. Modify leaves both flags as they are.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
        }
        /// <summary>
        /// 修改
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from the caller, so the update targets the row named by keyValue.
            this.PromoterRelationId =  keyValue;
            this.ModifyDate = DateTime.Now;
            UserInfo UserInfo = LoginUserInfo.Get();
            this.ModifyUserId = UserInfo.userId;
            this.ModifyUserName = UserInfo.realName;
        }
        #endregion
    }
}
