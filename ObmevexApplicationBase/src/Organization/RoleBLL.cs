/*
 * Lists and saves roles per project directly through SqlSugarHelper.Db.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：角色
    /// </summary>
    public class RoleBLL
    {
        /// <summary>项目下未删除的角色</summary>
        public List<RoleEntity> GetList(string projectId)
        {
            // The ProjectId match is exact, so passing DefaultRole.RoleId lists the template
            // roles.
            return SqlSugarHelper.Db.Queryable<RoleEntity>().Where(x => x.ProjectId == projectId && x.F_DeleteMark == 0).ToList();
        }

        /// <summary>
        /// 保存角色；keyValue 为空时新增，entity 带回新主键
        /// </summary>
        public void SaveEntity(string keyValue, ref RoleEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                // The new key is written into the caller's object, so the caller can read the id
                // after the call.
                entity.F_RoleId = Guid.NewGuid().ToString();
                entity.F_CreateDate = DateTime.Now;
                entity.F_DeleteMark = 0;
                SqlSugarHelper.Db.Insertable(entity).ExecuteCommand();
            }
            else
            {
                // The update writes all mapped columns from entity, so the caller must supply
                // every field that should be kept.
                entity.F_RoleId = keyValue;
                SqlSugarHelper.Db.Updateable(entity).ExecuteCommand();
            }
        }
    }
}
