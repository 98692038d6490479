/*
 * Maps one row of lr_base_authorize, which grants an object (a role or a user) one item (a menu, a
 * button or a view). Create fills in the key and the creation stamp before an insert.
 */
using System;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.Base.AuthorizeModule
{
    /// <summary>
    /// 描 述：功能权限（lr_base_authorize）：对象（角色/用户）可用的功能项
    /// </summary>
    [SugarTable("lr_base_authorize")]
    public class AuthorizeEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_AuthorizeId { get; set; }
        /// <summary>对象类型 1 角色 2 用户</summary>
        public int? F_ObjectType { get; set; }
        /// <summary>对象主键</summary>
        public string F_ObjectId { get; set; }
        /// <summary>项目类型 1 菜单 2 按钮 3 视图</summary>
        public int? F_ItemType { get; set; }
        /// <summary>项目主键</summary>
        public string F_ItemId { get; set; }
        public DateTime? F_CreateDate { get; set; }
        public string F_CreateUserId { get; set; }
        public string F_CreateUserName { get; set; }

        /// <summary>
        /// 新增调用：新主键、创建时间和创建人
        /// </summary>
        public void Create()
        {
            // Each call makes a fresh GUID string as the key. Calling Create on a loaded entity
            // replaces its key, so use it only for new rows.
            this.F_AuthorizeId = Guid.NewGuid().ToString();
            this.F_CreateDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            // With no logged-in user both creator fields become null instead of throwing.
            this.F_CreateUserId = userInfo?.userId;
            this.F_CreateUserName = userInfo?.realName;
        }
    }
}
