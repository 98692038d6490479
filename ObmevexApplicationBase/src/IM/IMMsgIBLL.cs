/*
 * Declares and implements the lookup of one user's unread messages, optionally narrowed to a
 * single project.
 */
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.IM
{
    /// <summary>
    /// 描 述：即时消息
    /// </summary>
    public interface IMMsgIBLL
    {
        /// <summary>用户在项目下的未读消息；projectId 为空时不分项目</summary>
        IEnumerable<IMMsgEntity> GetProjectMsg(string projectId, string userId);
    }

    /// <summary>
    /// 描 述：即时消息
    /// </summary>
    public class IMMsgBLL : IMMsgIBLL
    {
        public IEnumerable<IMMsgEntity> GetProjectMsg(string projectId, string userId)
        {
            // A null F_IsRead does not equal 0, so such rows are left out.
            List<IMMsgEntity> list = SqlSugarHelper.Db.Queryable<IMMsgEntity>().Where(x => x.F_RecvUserId == userId && x.F_IsRead == 0).ToList();
            // The project filter runs in memory; an empty projectId keeps messages of every
            // project.
            return string.IsNullOrEmpty(projectId) ? list : list.Where(x => x.ProjectId == projectId).ToList();
        }
    }
}
