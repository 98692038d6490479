/*
 * Reads users from lr_base_user and checks logins. CheckLogin finds the undeleted account and
 * reports the outcome on the returned entity, through LoginOk and LoginMsg, instead of by
 * exception.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：用户
    /// </summary>
    public class UserBLL : UserIBLL
    {
        public UserEntity CheckLogin(string account, string password)
        {
            // Only undeleted accounts match; First gives null when none does.
            UserEntity userEntity = SqlSugarHelper.Db.Queryable<UserEntity>().First(x => x.F_Account == account && x.F_DeleteMark == 0);
            if (userEntity == null)
            {
                return new UserEntity { LoginOk = false, LoginMsg = "账户不存在!" };
            }
            // A null or 0 mark counts as locked, and the password is then not compared.
            if (userEntity.F_EnabledMark != 1)
            {
                userEntity.LoginMsg = "账户被系统锁定,请联系管理员!";
            }
            else if (!string.Equals(userEntity.F_Password, password, StringComparison.OrdinalIgnoreCase))
            {
                // The comparison is ordinal and ignores case, so a hex hash in upper or lower case
                // both match.
                userEntity.LoginMsg = "密码和账户名不匹配!";
            }
            else
            {
                userEntity.LoginOk = true;
                userEntity.LoginMsg = "登录成功";
            }
            // On failure the loaded entity comes back with LoginOk still false.
            return userEntity;
        }

        public UserEntity GetEntityByUserId(string userId)
        {
            return SqlSugarHelper.Db.Queryable<UserEntity>().First(x => x.F_UserId == userId);
        }

        public List<UserEntity> GetAllList()
        {
            return SqlSugarHelper.Db.Queryable<UserEntity>().Where(x => x.F_DeleteMark == 0).ToList();
        }

        public void UpdateOpenId(string userId, string openId)
        {
            UserEntity userEntity = GetEntityByUserId(userId);
            if (userEntity == null) return;
            // The row was re-read just before, so only the OpenId changes when the whole row is
            // written.
            userEntity.F_OpenId = openId;
            SqlSugarHelper.Db.Updateable(userEntity).ExecuteCommand();
        }
    }
}
