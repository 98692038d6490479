/*
 * Reads and writes posts in lr_base_post through SqlSugarHelper.Db. Most reads start from GetAll
 * and then filter in memory by company, project or keyword. GetCompanyTree puts companies into the
 * same list as pseudo-posts so one tree can be built from it. SaveEntity inserts when no key is
 * given; otherwise it updates and carries the stored delete mark and creator fields over the
 * incoming values. VirtualDelete only sets the delete mark.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：岗位/部门
    /// </summary>
    public class PostBLL : PostIBLL
    {
        private CompanyService companyService = new CompanyService();

        private List<PostEntity> GetAll()
        {
            // Loads every post whose mark is exactly 0, then orders by code in memory; every list
            // in this class is built from this one.
            return SqlSugarHelper.Db.Queryable<PostEntity>().Where(x => x.F_DeleteMark == 0).ToList().OrderBy(x => x.F_EnCode).ToList();
        }

        public PostEntity GetEntity(string keyValue)
        {
            // Returns null when no row matches; deleted posts are returned too.
            return SqlSugarHelper.Db.Queryable<PostEntity>().First(x => x.F_PostId == keyValue);
        }

        public IEnumerable<PostEntity> GetPostList(Pagination pagination, string queryJson)
        {
            // A null or empty queryJson means no filters; malformed JSON throws from
            // JObject.Parse.
            JObject query = string.IsNullOrEmpty(queryJson) ? new JObject() : JObject.Parse(queryJson);
            // A missing key casts to null. The project key is read as "ProjectId", with capital
            // letters.
            string keyword = (string)query["keyword"], companyId = (string)query["companyId"], projectId = (string)query["ProjectId"];
            IEnumerable<PostEntity> list = GetAll();
            // The keyword matches a case-sensitive substring of the name or the code; a null field
            // counts as an empty string.
            if (!string.IsNullOrEmpty(keyword)) list = list.Where(x => (x.F_Name ?? "").Contains(keyword) || (x.F_EnCode ?? "").Contains(keyword));
            if (!string.IsNullOrEmpty(companyId)) list = list.Where(x => x.F_CompanyId == companyId);
            if (!string.IsNullOrEmpty(projectId)) list = list.Where(x => x.ProjectId == projectId);
            List<PostEntity> all = list.ToList();
            // records holds the count before paging. For example, 45 matches with page 2 and rows
            // 20 skip 20 and return items 21 to 40.
            pagination.records = all.Count;
            return all.Skip((pagination.page - 1) * pagination.rows).Take(pagination.rows).ToList();
        }

        public List<PostEntity> GetTree(string companyId)
        {
            return GetAll().Where(x => x.F_CompanyId == companyId).ToList();
        }

        public List<PostEntity> GetOrganizationTree(string projectId)
        {
            return GetAll().Where(x => x.ProjectId == projectId).ToList();
        }

        public List<PostEntity> GetCompanyTree()
        {
            // Companies become nodes keyed by their id; a top post hangs under its company.
            List<PostEntity> list = companyService.GetList()
                .Select(c => new PostEntity { F_PostId = c.F_CompanyId, F_ParentId = c.F_ParentId, F_Name = c.F_FullName, F_CompanyId = c.F_CompanyId }).ToList();
            foreach (PostEntity post in GetAll())
            {
                // A top post (parent "0") is re-parented to its company's node, whose F_PostId is
                // the company id. This changes only the in-memory copy.
                if (post.F_ParentId == "0") post.F_ParentId = post.F_CompanyId;
                list.Add(post);
            }
            return list;
        }

        public void SaveEntity(string keyValue, PostEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                SqlSugarHelper.Db.Insertable(entity).ExecuteCommand();
            }
            else
            {
                // Modify sets the key and the modifier stamp. The stored row is then read so the
                // update keeps its delete mark and creator fields; with no stored row the mark
                // becomes 0 and the creator fields become null.
                entity.Modify(keyValue);
                PostEntity old = GetEntity(keyValue);
                entity.F_DeleteMark = old?.F_DeleteMark ?? 0;
                entity.F_CreateDate = old?.F_CreateDate;
                entity.F_CreateUserId = old?.F_CreateUserId;
                entity.F_CreateUserName = old?.F_CreateUserName;
                SqlSugarHelper.Db.Updateable(entity).ExecuteCommand();
            }
        }

        public void VirtualDelete(string keyValue)
        {
            PostEntity entity = GetEntity(keyValue);
            // An unknown key does nothing.
            if (entity == null) return;
            entity.F_DeleteMark = 1;
            SqlSugarHelper.Db.Updateable(entity).ExecuteCommand();
        }
    }
}
