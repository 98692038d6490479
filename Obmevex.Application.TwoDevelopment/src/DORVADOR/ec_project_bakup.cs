/*
 * Records project backups and moves project data between the MySQL per-project tables and a SQLite
 * file. The backup zip is registered as an attachment row whose folder id the backup record keeps,
 * so DeleteEntity can remove the files and both rows. CreateAndAddBySqlit writes each project
 * table into SQLite under its base name. It gathers folder ids as it goes, so only attachment rows
 * those tables reference are exported, and their files are copied beside the database.
 * RestoreBySqlite reverses this into a chosen project index: it replaces table contents and adds
 * back attachment rows and files that are missing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 项目备份（共用表）：备份的 zip 存为附件（FolderId 指向 lr_base_annexesfile）
    /// </summary>
    [SugarTable("ec_project_bakup")]
    public class ec_project_bakupEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ProjectBakupID { get; set; }
        public string ProjectId { get; set; }
        public string ProjectName { get; set; }
        public string BakupName { get; set; }
        public string FolderId { get; set; }
        public long? FileSize { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public string CreateUserName { get; set; }

        /// <summary>
        /// Sets only the key and creation time. The creator fields come from the caller, as
        /// SaveEntity sets them.
        /// </summary>
        public void Create()
        {
            this.ProjectBakupID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
        }
    }

    public interface ec_project_bakupIBLL
    {
        List<ec_project_bakupEntity> GetList(string queryJson, Pagination pagination = null);
        ec_project_bakupEntity GetEntity(string keyValue);
        void DeleteEntity(string keyValue);
        void OnlySaveEntity(string keyValue, ec_project_bakupEntity entity);
        void SaveEntity(string ProjectId, string ProjectName, string zipFilePath, string userId, string userName, long fileSize);
        void CreateAndAddBySqlit(string ProjectId, List<string> list_tblName, string dbSqlitePath, string fileSqlitePath, string ProjectIndex);
        void RestoreBySqlite(List<string> list_tblName, string dbPath, string filePath, string ProjectIndex);
    }

    public class ec_project_bakupBLL : ec_project_bakupIBLL
    {
        /// <summary>
        /// Name of the attachment table. It is left out of the per-table loop and handled on its
        /// own in both export and restore.
        /// </summary>
        private const string AnnexesTable = "lr_base_annexesfile";

        /// <summary>
        /// queryJson：ProjectId、keyword（项目或备份名称），新的在前
        /// </summary>
        public List<ec_project_bakupEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var queryParam = queryJson.ToJObject();
            string projectId = queryParam["ProjectId"]?.ToString();
            string keyword = queryParam["keyword"]?.ToString();
            var query = SqlSugarHelper.Db.Queryable<ec_project_bakupEntity>()
                .WhereIF(!string.IsNullOrEmpty(projectId), x => x.ProjectId == projectId)
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.ProjectName.Contains(keyword) || x.BakupName.Contains(keyword));
            return ProjectSugarPage.Page(query, pagination, "CreateTime DESC");
        }

        public ec_project_bakupEntity GetEntity(string keyValue)
        {
            return SqlSugarHelper.Db.Queryable<ec_project_bakupEntity>().First(x => x.ProjectBakupID == keyValue);
        }

        /// <summary>
        /// 删除备份记录及它的 zip 附件
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            // A missing record makes the call return without doing anything.
            var entity = GetEntity(keyValue);
            if (entity == null) return;
            if (!string.IsNullOrEmpty(entity.FolderId))
            {
                var folder = new SugarParameter("@folderId", entity.FolderId);
                // Files on disk are removed before their rows. If a File.Delete throws, the
                // attachment rows and the record remain.
                foreach (string path in SqlSugarHelper.Db.Ado.SqlQuery<string>("SELECT F_FilePath FROM lr_base_annexesfile WHERE F_FolderId = @folderId", folder))
                {
                    if (File.Exists(path)) File.Delete(path);
                }
                SqlSugarHelper.Db.Ado.ExecuteCommand("DELETE FROM lr_base_annexesfile WHERE F_FolderId = @folderId", new SugarParameter("@folderId", entity.FolderId));
            }
            // The backup record is deleted last, after its attachments.
            SqlSugarHelper.Db.Deleteable<ec_project_bakupEntity>().Where(x => x.ProjectBakupID == keyValue).ExecuteCommand();
        }

        /// <summary>
        /// 只存备份记录（不动附件）；修改时只写给出的字段
        /// </summary>
        public void OnlySaveEntity(string keyValue, ec_project_bakupEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                SqlSugarHelper.Db.Insertable(entity).ExecuteCommand();
            }
            else
            {
                entity.ProjectBakupID = keyValue;
                // IgnoreColumns(true) leaves null properties out of the UPDATE, so only fields set
                // on entity change.
                SqlSugarHelper.Db.Updateable(entity).IgnoreColumns(true).ExecuteCommand();
            }
        }

        /// <summary>
        /// 记下一次备份：zip 登记为附件，再存备份记录
        /// </summary>
        public void SaveEntity(string ProjectId, string ProjectName, string zipFilePath, string userId, string userName, long fileSize)
        {
            // BakupName is the zip's file name without extension, so P01_bak.zip gives P01_bak.
            // The fresh FolderId ties the record to the attachment row inserted below.
            var entity = new ec_project_bakupEntity
            {
                ProjectId = ProjectId,
                ProjectName = ProjectName,
                BakupName = Path.GetFileNameWithoutExtension(zipFilePath),
                FolderId = Guid.NewGuid().ToString(),
                FileSize = fileSize,
                CreateUserID = userId,
                CreateUserName = userName
            };
            // Create only adds the key and time, so the user fields set above are kept.
            entity.Create();
            // The attachment row reuses the record's CreateTime as its date and stores the size as
            // text. The file itself stays at zipFilePath.
            SqlSugarHelper.Db.Ado.ExecuteCommand("INSERT INTO lr_base_annexesfile (F_Id, F_FolderId, F_FileName, F_FilePath, F_FileSize, F_FileExtensions, F_FileType, F_CreateDate, F_CreateUserId, F_CreateUserName) " +
                "VALUES (@id, @folderId, @name, @path, @size, '.zip', 'zip', @date, @userId, @userName)",
                new[] { new SugarParameter("@id", Guid.NewGuid().ToString()), new SugarParameter("@folderId", entity.FolderId),
                new SugarParameter("@name", Path.GetFileName(zipFilePath)), new SugarParameter("@path", zipFilePath),
                new SugarParameter("@size", fileSize.ToString()), new SugarParameter("@date", entity.CreateTime),
                new SugarParameter("@userId", userId), new SugarParameter("@userName", userName) });
            // The record is inserted after the attachment row it points to.
            SqlSugarHelper.Db.Insertable(entity).ExecuteCommand();
        }

        /// <summary>
        /// 把项目的分表（ec_名称_序号）抄进当前线程打开的 SQLite 库（表名不带序号）；
        /// 表中 FolderId 所指的附件记录抄进 lr_base_annexesfile，附件文件抄到 fileSqlitePath（文件名为附件主键加扩展名）
        /// </summary>
        public void CreateAndAddBySqlit(string ProjectId, List<string> list_tblName, string dbSqlitePath, string fileSqlitePath, string ProjectIndex)
        {
            // Holds the existing MySQL table names in a HashSet for the lookups in the loop.
            var tables = new HashSet<string>(SqlSugarHelper.Db.Ado.SqlQuery<string>("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE()"));
            var folderIds = new HashSet<string>();
            // The attachment table is used without an index suffix, and it is exported only after
            // all folder ids are known.
            foreach (string name in list_tblName.Where(x => x != AnnexesTable))
            {
                // For example, ec_drawing_file with ProjectIndex "4" reads ec_drawing_file_4 and
                // writes the SQLite table ec_drawing_file. The index string is used as given, and
                // missing tables are skipped.
                string source = name + "_" + ProjectIndex;
                if (!tables.Contains(source)) continue;
                DataTable dt = SqlSugarHelper.Db.Ado.GetDataTable($"SELECT * FROM `{source}`");
                CopyToSqlite(name, dt);
                // Any exported table with a FolderId column adds its non-null, non-empty ids, and
                // the HashSet drops duplicates.
                if (dt.Columns.Contains("FolderId"))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if (!row.IsNull("FolderId") && row["FolderId"].ToString() != "") folderIds.Add(row["FolderId"].ToString());
                    }
                }
            }
            // Attachments are exported only when the caller lists the attachment table, and only
            // for the collected folders.
            if (list_tblName.Contains(AnnexesTable))
            {
                var ps = new List<SugarParameter>();
                // ProjectDb.In builds the IN list from folderIds and adds its parameters to ps,
                // which is then passed with the query.
                DataTable annexes = SqlSugarHelper.Db.Ado.GetDataTable("SELECT * FROM lr_base_annexesfile WHERE F_FolderId IN " + ProjectDb.In("f", folderIds, ps), ps.ToArray());
                CopyToSqlite(AnnexesTable, annexes);
                foreach (DataRow row in annexes.Rows)
                {
                    string path = row["F_FilePath"]?.ToString();
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        // Each file is saved as F_Id plus its original extension, so F_Id abc with
                        // path …/x.dwg becomes abc.dwg, overwriting any earlier copy.
                        // RestoreBySqlite looks files up by the same name.
                        File.Copy(path, Path.Combine(fileSqlitePath, row["F_Id"] + Path.GetExtension(path)), true);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a SQLite table with untyped columns named as in dt, then inserts the rows one at
        /// a time. CREATE TABLE has no IF NOT EXISTS here, so each name can be written only once
        /// per SQLite file.
        /// </summary>
        private static void CopyToSqlite(string name, DataTable dt)
        {
            var columns = dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
            SqliteHelper.Execute($"CREATE TABLE \"{name}\" ({string.Join(", ", columns.Select(c => "\"" + c + "\""))})");
            string insert = $"INSERT INTO \"{name}\" VALUES ({string.Join(", ", columns.Select((c, i) => "@p" + i))})";
            foreach (DataRow row in dt.Rows)
            {
                // Maps each value before the insert: DBNull becomes null, DateTime becomes
                // 'yyyy-MM-dd HH:mm:ss' text, bool becomes 1 or 0, and byte arrays pass unchanged.
                // Everything else becomes invariant-culture text, so 2.5 is stored as '2.5' in any
                // locale.
                SqliteHelper.Execute(insert, row.ItemArray.Select(v => v is DBNull ? null : v is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss") : v is bool b ? (b ? 1 : 0) : v is byte[] ? v : (object)Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            }
        }

        /// <summary>
        /// 从备份的 SQLite 库还原到项目序号 ProjectIndex 的分表（整表替换）；备份里的附件记录与文件不存在时补回
        /// </summary>
        public void RestoreBySqlite(List<string> list_tblName, string dbPath, string filePath, string ProjectIndex)
        {
            // The SQLite connection is disposed when the using block ends.
            using (var conn = SqliteHelper.Open(dbPath))
            {
                // Reads the tables present in the backup. Listed names missing from it are
                // skipped, so a partial backup restores only what it holds.
                var saved = SqliteHelper.Query(conn, "SELECT name FROM sqlite_master WHERE type = 'table'").Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
                foreach (string name in list_tblName.Where(saved.Contains))
                {
                    // int.Parse normalizes the index, so "07" gives the target ec_x_7. A
                    // non-numeric index throws before the first table is touched.
                    string target = name + "_" + int.Parse(ProjectIndex);
                    // The target copies the structure of the base MySQL table, so that table must
                    // exist. Its rows are then cleared, making the restore a full replacement.
                    SqlSugarHelper.Db.Ado.ExecuteCommand($"CREATE TABLE IF NOT EXISTS `{target}` LIKE `{name}`");
                    SqlSugarHelper.Db.Ado.ExecuteCommand($"DELETE FROM `{target}`");
                    // Only columns present in both the target and the backup are inserted. Target
                    // columns absent from the backup get their defaults, and extra backup columns
                    // are ignored.
                    var targetColumns = SqlSugarHelper.Db.Ado.SqlQuery<string>("SELECT COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @name", new SugarParameter("@name", target));
                    InsertRows(target, SqliteHelper.Query(conn, $"SELECT * FROM \"{name}\""), targetColumns);
                }
                // Attachments are not replaced: backup rows whose F_Id already exists are dropped,
                // and the rest are added.
                if (saved.Contains(AnnexesTable))
                {
                    var existing = new HashSet<string>(SqlSugarHelper.Db.Ado.SqlQuery<string>("SELECT F_Id FROM lr_base_annexesfile"));
                    DataTable annexes = SqliteHelper.Query(conn, $"SELECT * FROM \"{AnnexesTable}\"");
                    // ToList takes the matches first, because removing from Rows while enumerating
                    // it would throw.
                    foreach (DataRow row in annexes.Rows.Cast<DataRow>().Where(r => existing.Contains(r["F_Id"].ToString())).ToList())
                    {
                        annexes.Rows.Remove(row);
                    }
                    foreach (DataRow row in annexes.Rows)
                    {
                        string path = row["F_FilePath"]?.ToString();
                        // The backup file is named as in CreateAndAddBySqlit: F_Id plus the
                        // extension of the original path.
                        string backup = Path.Combine(filePath, row["F_Id"] + Path.GetExtension(path ?? ""));
                        // A file is copied back only to its original path, and only when it is
                        // missing there and present in the backup. Existing files are never
                        // overwritten.
                        if (!string.IsNullOrEmpty(path) && !File.Exists(path) && File.Exists(backup))
                        {
                            // Creates the directory chain first, since File.Copy does not create
                            // it.
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                            File.Copy(backup, path);
                        }
                    }
                    // The columns come from the backup table itself, so every column of the
                    // remaining rows is inserted.
                    InsertRows(AnnexesTable, annexes, annexes.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList());
                }
            }
        }

        private static void InsertRows(string table, DataTable dt, List<string> targetColumns)
        {
            var columns = dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(targetColumns.Contains).ToList();
            if (columns.Count == 0) return;
            string sql = $"INSERT INTO `{table}` ({string.Join(", ", columns.Select(c => "`" + c + "`"))}) VALUES ({string.Join(", ", columns.Select((c, i) => "@p" + i))})";
            foreach (DataRow row in dt.Rows)
            {
                // Values are sent as read from the DataTable, with database nulls passed as null.
                SqlSugarHelper.Db.Ado.ExecuteCommand(sql, columns.Select((c, i) => new SugarParameter("@p" + i, row.IsNull(c) ? null : row[c])).ToArray());
            }
        }
    }
}
