/*
 * Manages projects in the shared ec_project table, and the per-project table copies named as the
 * base name, an underscore and ProjectIndex. SaveEntity gives a new project the next index after
 * the current maximum. Later calls use that index to create copies from base tables or from
 * another project, to re-home attached files, and to drop every copy when the project is deleted.
 * ProjectTables finds a project's copies by name. All table work is raw SQL against
 * information_schema of the current MySQL database. Creating the project row and building its
 * tables are separate calls, and the Syn methods take the index that SaveEntity assigned.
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
    /// 项目（共用表）。ProjectIndex 是项目分表的序号（ec_名称_序号）。
    /// </summary>
    [SugarTable("ec_project")]
    public class ec_projectEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ProjectId { get; set; }
        /// <summary>
        /// Stays fixed once assigned: on update SaveEntity copies it from the stored row, because
        /// the table suffix depends on it.
        /// </summary>
        public int ProjectIndex { get; set; }
        public string ProjectCode { get; set; }
        public string ProjectName { get; set; }
        public string ShipNameCN { get; set; }
        public string ShipNameEN { get; set; }
        public string ShipOwner { get; set; }
        public string IMONumber { get; set; }
        public string ShipTypeCNName { get; set; }
        public string ShipTypeENName { get; set; }
        public string ShipSocietyName { get; set; }
        public string FlagStateName { get; set; }
        public string Describe1 { get; set; }
        public string Describe2 { get; set; }
        public string Describe3 { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
        public string UpdateUserName { get; set; }

        public void Create()
        {
            this.ProjectId = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            // Reads the logged-in user once. A null user leaves both creator fields null.
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserID = userInfo?.userId;
            this.CreateUserName = userInfo?.realName;
        }
        public void Modify(string keyValue)
        {
            this.ProjectId = keyValue;
            this.UpdateTime = Time.MySqlTime;
            UserInfo userInfo = LoginUserInfo.Get();
            this.UpdateUserID = userInfo?.userId;
            this.UpdateUserName = userInfo?.realName;
        }
    }

    public interface ec_projectIBLL
    {
        IEnumerable<ec_projectEntity> GetList(string queryJson = "{}", Pagination pagination = null);
        IEnumerable<ec_projectEntity> GetListUnderUser(Pagination pagination, string queryJson);
        ec_projectEntity GetEntity(string keyValue);
        void DeleteEntity(string keyValue, int projectIndex);
        void SaveEntity(string keyValue, ec_projectEntity entity);
        void SynDataToProject(List<string> tableList, int projectIndex, List<string> copyDataTables);
        void SynDataSynDataToProjectToProject(List<string> tableList, int sourceIndex, int projectIndex);
        void SaveDataAndAnnexes(string projectId);
    }

    public class ec_projectBLL : ec_projectIBLL
    {
        /// <summary>
        /// 项目列表；queryJson：ProjectId、keyword（名称/编号）
        /// </summary>
        public IEnumerable<ec_projectEntity> GetList(string queryJson = "{}", Pagination pagination = null)
        {
            // A null queryJson is treated as an empty filter, so with no keyword or id every
            // project is paged.
            var queryParam = (queryJson ?? "{}").ToJObject();
            string projectId = queryParam["ProjectId"]?.ToString();
            string keyword = queryParam["keyword"]?.ToString();
            var query = SqlSugarHelper.Db.Queryable<ec_projectEntity>()
                .WhereIF(!string.IsNullOrEmpty(projectId), x => x.ProjectId == projectId)
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.ProjectName.Contains(keyword) || x.ProjectCode.Contains(keyword));
            return ProjectSugarPage.Page(query, pagination, "CreateTime DESC");
        }

        /// <summary>
        /// 当前用户的项目：用户建的，或用户在项目角色中的；queryJson：keyword
        /// </summary>
        public IEnumerable<ec_projectEntity> GetListUnderUser(Pagination pagination, string queryJson)
        {
            string userId = LoginUserInfo.Get()?.userId;
            var queryParam = (queryJson ?? "{}").ToJObject();
            string keyword = queryParam["keyword"]?.ToString();
            // Takes the distinct project ids from this user's lr_base_userrelation rows, skipping
            // rows without a ProjectId. The list feeds the Contains in the next query, which
            // SqlSugar turns into an IN list.
            List<string> ids = SqlSugarHelper.Db.Ado.SqlQuery<string>("SELECT DISTINCT ProjectId FROM lr_base_userrelation WHERE F_UserId = @userId AND ProjectId IS NOT NULL",
                new SugarParameter("@userId", userId));
            // A project is listed when the user created it or when it appears in the relation
            // list. The keyword filter then narrows that set.
            var query = SqlSugarHelper.Db.Queryable<ec_projectEntity>().Where(x => x.CreateUserID == userId || ids.Contains(x.ProjectId))
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.ProjectName.Contains(keyword) || x.ProjectCode.Contains(keyword));
            return ProjectSugarPage.Page(query, pagination, "CreateTime DESC");
        }

        public ec_projectEntity GetEntity(string keyValue)
        {
            // An empty key returns null without touching the database.
            if (string.IsNullOrEmpty(keyValue)) return null;
            return SqlSugarHelper.Db.Queryable<ec_projectEntity>().First(x => x.ProjectId == keyValue);
        }

        /// <summary>
        /// 删除项目及它的分表
        /// </summary>
        public void DeleteEntity(string keyValue, int projectIndex)
        {
            // The project row is deleted first, then every table whose name ends in the given
            // index. The index is passed in rather than read from the row.
            SqlSugarHelper.Db.Deleteable<ec_projectEntity>().Where(x => x.ProjectId == keyValue).ExecuteCommand();
            foreach (string table in ProjectTables(projectIndex))
            {
                // IF EXISTS lets the loop go on when a listed table is already gone.
                SqlSugarHelper.Db.Ado.ExecuteCommand($"DROP TABLE IF EXISTS `{table}`");
            }
        }

        public void SaveEntity(string keyValue, ec_projectEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                // MAX is null on an empty table, so the first project gets index 1. With indexes
                // 1, 2 and 7 present, the new one gets 8, and gaps left by deleted projects are
                // not reused.
                int? max = SqlSugarHelper.Db.Ado.SqlQuery<int?>("SELECT MAX(ProjectIndex) FROM ec_project").FirstOrDefault();
                entity.ProjectIndex = (max ?? 0) + 1;
                SqlSugarHelper.Db.Insertable(entity).ExecuteCommand();
            }
            else
            {
                // The stored row must exist, since its fields are read without a null check. The
                // index and creation fields are taken from it, so callers cannot change them.
                var old = GetEntity(keyValue);
                entity.Modify(keyValue);
                entity.ProjectIndex = old.ProjectIndex;
                entity.CreateTime = old.CreateTime;
                entity.CreateUserID = old.CreateUserID;
                entity.CreateUserName = old.CreateUserName;
                SqlSugarHelper.Db.Updateable(entity).ExecuteCommand();
            }
        }

        /// <summary>
        /// 按基础表建项目的分表（库中没有的基础表跳过）；copyDataTables 中的表连数据一起抄过去（先清空）
        /// </summary>
        public void SynDataToProject(List<string> tableList, int projectIndex, List<string> copyDataTables)
        {
            // Lists the names of all tables in the current database, used to skip listed base
            // tables that do not exist.
            var existing = SqlSugarHelper.Db.Ado.SqlQuery<string>("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE()");
            foreach (string table in tableList.Where(existing.Contains))
            {
                string target = table + "_" + projectIndex;
                // CREATE TABLE LIKE copies the base table's columns and indexes. A target that
                // already exists keeps its structure and rows.
                SqlSugarHelper.Db.Ado.ExecuteCommand($"CREATE TABLE IF NOT EXISTS `{target}` LIKE `{table}`");
                if (copyDataTables != null && copyDataTables.Contains(table))
                {
                    // Clearing first makes repeated runs leave one copy of the base rows instead
                    // of duplicating them. Tables not in copyDataTables are created empty or left
                    // as they were.
                    SqlSugarHelper.Db.Ado.ExecuteCommand($"DELETE FROM `{target}`");
                    // SELECT * relies on the target having the same column order as its source,
                    // which holds when LIKE created it.
                    SqlSugarHelper.Db.Ado.ExecuteCommand($"INSERT INTO `{target}` SELECT * FROM `{table}`");
                }
            }
        }

        /// <summary>
        /// 从另一项目（序号 sourceIndex；它没有的表用基础表）建分表并抄全部数据
        /// </summary>
        public void SynDataSynDataToProjectToProject(List<string> tableList, int sourceIndex, int projectIndex)
        {
            var existing = SqlSugarHelper.Db.Ado.SqlQuery<string>("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE()");
            foreach (string table in tableList)
            {
                // Prefers the source project's copy and falls back to the base table. For example,
                // ec_property with sourceIndex 3 reads ec_property_3 if present, else ec_property.
                string source = existing.Contains(table + "_" + sourceIndex) ? table + "_" + sourceIndex : table;
                string target = table + "_" + projectIndex;
                // Skips names that exist neither as the source project's copy nor as a base table.
                if (!existing.Contains(source)) continue;
                SqlSugarHelper.Db.Ado.ExecuteCommand($"CREATE TABLE IF NOT EXISTS `{target}` LIKE `{source}`");
                // Unlike SynDataToProject, every table here is cleared and fully refilled.
                SqlSugarHelper.Db.Ado.ExecuteCommand($"DELETE FROM `{target}`");
                SqlSugarHelper.Db.Ado.ExecuteCommand($"INSERT INTO `{target}` SELECT * FROM `{source}`");
            }
        }

        /// <summary>
        /// 抄来的数据所带的附件（样板、图库、报表、图纸文件）另存一份给本项目：新文件夹主键，附件记录照抄
        /// </summary>
        public void SaveDataAndAnnexes(string projectId)
        {
            // The index is used below as the table suffix. Each of the four file tables is handled
            // only if this project has a copy of it.
            int index = ProjectSugar.GetProjectIndex(projectId);
            foreach (string table in new[] { "ec_library_file", "ec_template_file", "ec_report_file", "ec_drawing_file" })
            {
                string name = table + "_" + index;
                if (!ProjectTables(index).Contains(name)) continue;
                // Takes distinct non-empty folder ids, so each folder is duplicated once even when
                // many rows point at it.
                var folders = SqlSugarHelper.Db.Ado.SqlQuery<string>($"SELECT DISTINCT FolderId FROM `{name}` WHERE FolderId IS NOT NULL AND FolderId <> ''");
                foreach (string folderId in folders)
                {
                    string newFolderId = Guid.NewGuid().ToString();
                    // Copies every attachment row of the old folder under the new folder id with
                    // fresh UUID keys. F_FilePath is copied unchanged, so both folders refer to
                    // the same files on disk.
                    SqlSugarHelper.Db.Ado.ExecuteCommand("INSERT INTO lr_base_annexesfile (F_Id, F_FolderId, F_FileName, F_FilePath, F_FileSize, F_FileExtensions, F_FileType, F_CreateDate, F_CreateUserId, F_CreateUserName) " +
                        "SELECT UUID(), @newFolderId, F_FileName, F_FilePath, F_FileSize, F_FileExtensions, F_FileType, F_CreateDate, F_CreateUserId, F_CreateUserName FROM lr_base_annexesfile WHERE F_FolderId = @folderId",
                        new[] { new SugarParameter("@newFolderId", newFolderId), new SugarParameter("@folderId", folderId) });
                    // Repoints this project's rows to the new folder and leaves the source
                    // project's rows on the old one.
                    SqlSugarHelper.Db.Ado.ExecuteCommand($"UPDATE `{name}` SET FolderId = @newFolderId WHERE FolderId = @folderId",
                        new[] { new SugarParameter("@newFolderId", newFolderId), new SugarParameter("@folderId", folderId) });
                }
            }
        }

        /// <summary>
        /// 库中属于项目序号 projectIndex 的分表
        /// </summary>
        internal static List<string> ProjectTables(int projectIndex)
        {
            // LIKE with escaped underscores keeps names that start with ec_ and end with an
            // underscore plus the index. For example, index 5 matches ec_property_5 but not
            // ec_property_15. FindAll then checks again that the text after the last underscore
            // parses to the same number.
            return SqlSugarHelper.Db.Ado.SqlQuery<string>("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME LIKE @name",
                new SugarParameter("@name", "ec\\_%\\_" + projectIndex)).FindAll(x => x.EndsWith("_" + projectIndex) && int.TryParse(x.Substring(x.LastIndexOf('_') + 1), out int i) && i == projectIndex);
        }
    }
}
