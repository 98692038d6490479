/*
 * Declares the user operations UserBLL implements: login check, lookups and the OpenId update.
 */
using System.Collections.Generic;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：用户
    /// </summary>
    public interface UserIBLL
    {
        /// <summary>验证账户和密码（MD5），结果放在 LoginOk / LoginMsg</summary>
        UserEntity CheckLogin(string account, string password);
        /// <summary>
        /// Null when no user has that id; deleted users are returned too.
        /// </summary>
        UserEntity GetEntityByUserId(string userId);
        /// <summary>未删除的全部用户</summary>
        List<UserEntity> GetAllList();
        void UpdateOpenId(string userId, string openId);
    }
}
