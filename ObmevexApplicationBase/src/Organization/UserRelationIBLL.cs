/*
 * Declares and implements lookup and save of user relations through SqlSugarHelper.Db.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：用户关系
    /// </summary>
    public interface UserRelationIBLL
    {
        /// <summary>对象（角色/岗位）在项目下的用户关系</summary>
        List<UserRelationEntity> GetUserIdList(string objectId, string projectId);
        /// <summary>保存；keyValue 为空时新增</summary>
        void SaveEntity(string keyValue, UserRelationEntity entity);
    }

    /// <summary>
    /// 描 述：用户关系
    /// </summary>
    public class UserRelationBLL : UserRelationIBLL
    {
        public List<UserRelationEntity> GetUserIdList(string objectId, string projectId)
        {
            // Both ids must match exactly, and F_Category is not checked, so rows for a role and a
            // post that share an id both come back.
            return SqlSugarHelper.Db.Queryable<UserRelationEntity>().Where(x => x.F_ObjectId == objectId && x.ProjectId == projectId).ToList();
        }

        public void SaveEntity(string keyValue, UserRelationEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                // The new GUID key is written into the caller's entity.
                entity.F_UserRelationId = Guid.NewGuid().ToString();
                entity.F_CreateDate = DateTime.Now;
                SqlSugarHelper.Db.Insertable(entity).ExecuteCommand();
            }
            else
            {
                entity.F_UserRelationId = keyValue;
                // The update writes all columns, so an F_CreateDate left null in entity replaces
                // the stored one.
                SqlSugarHelper.Db.Updateable(entity).ExecuteCommand();
            }
        }
    }
}
