using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.WorkFlow
{
    /// <summary>
    /// 描 述：流程实例
    /// </summary>
    public class NWFProcessBLL : NWFProcessIBLL
    {
        public IEnumerable<NWFProcessEntity> GetMyTaskPageList(UserInfo userInfo, Pagination pagination, string queryJson, string schemeCode, string projectId)
        {
            // Type 1 is an approval task and 0 keeps only tasks the user has not done yet.
            return GetList(userInfo, 1, 0, pagination, queryJson, schemeCode, projectId);
        }

        public IEnumerable<NWFProcessEntity> GetMyMessageList(UserInfo userInfo, Pagination pagination, string queryJson, string schemeCode, string projectId, bool isAll)
        {
            JObject query = string.IsNullOrEmpty(queryJson) ? new JObject() : JObject.Parse(queryJson);
            string isLook = (string)query["IsLook"];
            // isAll or a missing IsLook give null, meaning read and unread; "1" means read and any
            // other value, e.g. "2", means unread.
            int? finished = isAll || string.IsNullOrEmpty(isLook) ? (int?)null : (isLook == "1" ? 1 : 0);
            return GetList(userInfo, 2, finished, pagination, queryJson, schemeCode, projectId);
        }

        /// <summary>
        /// Enabled processes that hold a task of this type for the user, newest first, one page.
        /// </summary>
        private IEnumerable<NWFProcessEntity> GetList(UserInfo userInfo, int type, int? taskFinished, Pagination pagination, string queryJson, string schemeCode, string projectId)
        {
            string userId = userInfo.userId;
            // The finish filter runs in memory after the first ToList; tasks with a null
            // F_IsFinished never match 0 or 1.
            List<string> ids = SqlSugarHelper.Db.Queryable<NWFTaskEntity>().Where(x => x.F_UserId == userId && x.F_Type == type).ToList()
                .Where(x => taskFinished == null || x.F_IsFinished == taskFinished).Select(x => x.F_ProcessId).Distinct().ToList();
            // With no ids, the empty list returns early and pagination.records is left unchanged.
            if (ids.Count == 0) return new List<NWFProcessEntity>();
            IEnumerable<NWFProcessEntity> list = SqlSugarHelper.Db.Queryable<NWFProcessEntity>().Where(x => ids.Contains(x.F_Id) && x.F_EnabledMark == 1).ToList();
            // To-do lists also drop finished processes; a null F_IsFinished counts as open.
            if (type == 1) list = list.Where(x => x.F_IsFinished != 1);
            JObject query = string.IsNullOrEmpty(queryJson) ? new JObject() : JObject.Parse(queryJson);
            DateTime start, end;
            // An empty or unparsable StartTime sets no lower bound; rows with a null F_CreateDate
            // fail any date bound.
            if (DateTime.TryParse((string)query["StartTime"], out start)) list = list.Where(x => x.F_CreateDate >= start);
            // The end day is inclusive: an EndTime of day D keeps rows created before D+1 at
            // midnight.
            if (DateTime.TryParse((string)query["EndTime"], out end)) list = list.Where(x => x.F_CreateDate < end.AddDays(1));
            if (!string.IsNullOrEmpty(schemeCode)) list = list.Where(x => x.F_SchemeCode == schemeCode);
            if (!string.IsNullOrEmpty(projectId)) list = list.Where(x => x.ProjectId == projectId);
            List<NWFProcessEntity> all = list.OrderByDescending(x => x.F_CreateDate).ToList();
            pagination.records = all.Count;
            // The page number is 1-based: page 3 with 10 rows skips 20; page 0 gives a negative
            // skip, which Skip treats as 0.
            return all.Skip((pagination.page - 1) * pagination.rows).Take(pagination.rows).ToList();
        }
    }
}
