/*
 * Finds which users may edit a drawing, based on grant rows stored in a per-project access table.
 * GetList reads the grants for one object. GetAllUsersCanEditDrawing collects the edit grants
 * ("1") that sit on the drawing or on the folder holding it. It adds user grants directly and
 * expands role grants into their member users. It then loads the user records that are not
 * deleted. If no edit grant exists on either target, every user linked to the project is used
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 授权（项目分表 ec_access_序号）：对象（EntityTableID，如图纸、图纸目录）授给用户或角色；AccessType "1" 可编辑，"0" 只读
    /// </summary>
    [SugarTable("ec_access")]
    public class ec_accessEntity
    {
        /// <summary>
        /// Primary key of the grant row.
        /// </summary>
        [SugarColumn(IsPrimaryKey = true)]
        public string AccessID { get; set; }
        /// <summary>
        /// Id of the object the grant is on; GetAllUsersCanEditDrawing matches it against both
        /// drawing ids and folder ids.
        /// </summary>
        public string EntityTableID { get; set; }
        public string AccessType { get; set; }
        /// <summary>"1" 用户，"2" 角色</summary>
        public string ObjectType { get; set; }
        public string ObjectID { get; set; }
        public string ObjectName { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
    }

    /// <summary>
    /// 可选的用户
    /// </summary>
    public class ec_accessUser
    {
        public string F_UserId { get; set; }
        public string F_Account { get; set; }
        public string F_RealName { get; set; }
    }

    public class ec_accessBLL
    {
        /// <summary>
        /// queryJson：ProjectId、EntityTableID；editOnly 只取可编辑的授权
        /// </summary>
        public List<ec_accessEntity> GetList(string queryJson, bool editOnly = false)
        {
            // EntityTableID is optional: when it is missing or empty, every grant in the project's
            // table is returned.
            var queryParam = queryJson.ToJObject();
            string entityId = queryParam["EntityTableID"]?.ToString();
            return ProjectDb.Query<ec_accessEntity>(queryParam["ProjectId"]?.ToString())
                .WhereIF(!string.IsNullOrEmpty(entityId), x => x.EntityTableID == entityId)
                .WhereIF(editOnly, x => x.AccessType == "1")
                .ToList();
        }

        /// <summary>
        /// 能编辑图纸的用户：授给图纸或它的目录的可编辑权限（角色展开为角色下的用户）；没有这类授权时为项目的全部用户
        /// </summary>
        public List<ec_accessUser> GetAllUsersCanEditDrawing(string ProjectId, string DrawingID)
        {
            var targets = new List<string> { DrawingID };
            // Looks up the drawing's folder in the project's numbered drawing-file table. Only
            // this direct folder is added as a target; folders above it are not checked.
            string catalogue = SqlSugarHelper.Db.Ado.SqlQuery<string>($"SELECT DrawingCatalogueID FROM `ec_drawing_file_{ProjectSugar.GetProjectIndex(ProjectId)}` WHERE DrawingFileID = @id",
                new SugarParameter("@id", DrawingID)).FirstOrDefault();
            if (!string.IsNullOrEmpty(catalogue)) targets.Add(catalogue);
            // Only edit grants ("1") are read, so read-only grants never limit or widen the
            // result.
            var access = ProjectDb.Query<ec_accessEntity>(ProjectId).Where(x => targets.Contains(x.EntityTableID) && x.AccessType == "1").ToList();
            var userIds = access.Where(x => x.ObjectType == "1").Select(x => x.ObjectID).ToList();
            // A grant whose ObjectType is neither "1" nor "2" is counted in access but adds no
            // user, so it still blocks the project-wide fallback below.
            var roleIds = access.Where(x => x.ObjectType == "2").Select(x => x.ObjectID).ToList();
            if (roleIds.Count > 0)
            {
                var ps = new List<SugarParameter>();
                // Role ids are expanded through lr_base_userrelation. The list ps collects the
                // parameters that the IN clause built by ProjectDb.In refers to.
                userIds.AddRange(SqlSugarHelper.Db.Ado.SqlQuery<string>("SELECT F_UserId FROM lr_base_userrelation WHERE F_ObjectId IN " + ProjectDb.In("role", roleIds, ps), ps.ToArray()));
            }
            if (access.Count == 0)
            {
                // Fallback when the drawing and its folder carry no edit grant at all: all users
                // related to the project replace the list.
                userIds = SqlSugarHelper.Db.Ado.SqlQuery<string>("SELECT F_UserId FROM lr_base_userrelation WHERE ProjectId = @projectId", new SugarParameter("@projectId", ProjectId));
            }
            // Removes duplicates. For example, user U1 granted directly and also through role R,
            // with R holding U1 and U2, gives [U1, U1, U2] → [U1, U2].
            userIds = userIds.Distinct().ToList();
            // Returns early, so the IN query is never built from an empty list.
            if (userIds.Count == 0) return new List<ec_accessUser>();
            var ups = new List<SugarParameter>();
            return SqlSugarHelper.Db.Ado.SqlQuery<ec_accessUser>("SELECT F_UserId, F_Account, F_RealName FROM lr_base_user WHERE F_UserId IN " + ProjectDb.In("id", userIds, ups) + " AND F_DeleteMark = 0", ups.ToArray());
        }
    }
}
