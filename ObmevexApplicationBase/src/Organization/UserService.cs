/*
 * Lists one company's undeleted users straight from lr_base_user.
 */
using System.Collections.Generic;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 用户数据
    /// </summary>
    public class UserService
    {
        /// <summary>
        /// 某公司未删除的用户
        /// </summary>
        public List<UserEntity> GetList(string companyId)
        {
            // The company id must match exactly; users with a null delete mark are left out.
            return SqlSugarHelper.Db.Queryable<UserEntity>().Where(x => x.F_CompanyId == companyId && x.F_DeleteMark == 0).ToList();
        }
    }
}
