using Obmevex.Application.Organization;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// The signal workflow between the two departments: a user of a company whose name holds "轮机" works for
    /// the machinery side (Machinery, also called PD), anyone else for the other side (SlowDown, also PE);
    /// a change one side makes to a signal is told to the other side.
    /// </summary>
    public class IO_WorkFlowService
    {
        public enum Department { Machinery = 0, SlowDown = 1, PD = Machinery, PE = SlowDown }

        public static Department GetDepartment(string userId)
        {
            var user = SqlSugarHelper.Db.Queryable<UserEntity>().First(x => x.F_UserId == userId);
            var company = user == null ? null : SqlSugarHelper.Db.Queryable<CompanyEntity>().First(x => x.F_CompanyId == user.F_CompanyId);
            return company != null && (company.F_FullName ?? "").Contains("轮机") ? Department.Machinery : Department.SlowDown;
        }

        /// <summary>Tells the department of the current user's counterpart what was done to the signal.</summary>
        public void Notice(string projectId, string wireGroupId, Action action, string remark)
        {
            var notice = new ec_wire_group_noticeEntity
            {
                WireGroupNoticeID = System.Guid.NewGuid().ToString(),
                WireGroupID = wireGroupId,
                ActionID = action,
                CompanyID = GetDepartment(ProjTable.UserId) == Department.Machinery ? Department.SlowDown : Department.Machinery,
                CheckFLG = false,
                Remark = remark,
                CreateUserID = ProjTable.UserId,
                CreateTime = Time.MySqlTime
            };
            ProjectDb.Insert(projectId, notice);
        }

        /// <summary>Marks the notices read by the current user and returns them.</summary>
        public List<ec_wire_group_noticeEntity> Read(string projectId, List<string> noticeIds)
        {
            var ids = noticeIds ?? new List<string>();
            var list = ProjectDb.Query<ec_wire_group_noticeEntity>(projectId).Where(x => ids.Contains(x.WireGroupNoticeID)).ToList();
            foreach (var notice in list)
            {
                notice.CheckFLG = true;
                notice.UpdateUserID = ProjTable.UserId;
                notice.UpdateTime = Time.MySqlTime;
                ProjectDb.Update(projectId, notice);
            }
            return list;
        }
    }
}
