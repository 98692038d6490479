/*
 * Backs up every project row in the database. For each project, a background task creates a SQLite
 * database and a file folder under a unique directory and fills them through the backup BLL. The
 * tables come from BackupTable plus the annex file table, and the whole directory is then zipped
 * without compression. Execute only starts these tasks and does not wait for them. A continuation
 * records the zip path and size only for tasks that ran to completion.
 */
namespace Obmevex.Application.Web.Common
{
    using ICSharpCode.SharpZipLib.Zip;
    using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
    using Obmevex.Application.TwoDevelopment.DORVADOR;
    using Obmevex.Util;
    using Obmevex.Util.SqlSugar;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;

    public class ProjectBakupJob
    {
        public static void Execute()
        {
            // Loads all projects with no filter, so each one gets its own backup.
            List<ec_projectEntity> list = SqlSugarHelper.Db.Queryable<ec_projectEntity>().ToList();
            list.ForEach(delegate (ec_projectEntity x) {
                // The list is rebuilt for each project, so the annex table is added once per
                // backup and not repeatedly to one shared list.
                List<string> list_tblName = BackupTable.GetBackupTableList();
                list_tblName.Add("lr_base_annexesfile");
                // Each invalid file-name character becomes an underscore through the split and
                // join, so a project name "A/B" yields "A_B" followed by the fixed marker and a
                // 14-digit timestamp.
                string name = string.Join("_", (x.ProjectName + "_备份_" + DateTime.Now.ToString("yyyyMMddHHmmss")).Split(Path.GetInvalidFileNameChars()));
                // A new GUID folder keeps same-day runs and same-named projects apart.
                string filePath = $"{Config.GetValue("AnnexesFile")}/{"Backup"}/{"System"}/{DateTime.Now.ToString("yyyyMMdd")}/{Guid.NewGuid().ToString("D")}/{name}";
                // The zip sits beside the backup folder, not inside it, so the file scan below
                // never picks up the archive itself.
                string ZipFilesPath = filePath + ".zip";
                // Set inside the task and read by the continuation, which runs only after the task
                // ends.
                long fileSize = 0L;
                ec_project_bakupBLL bakupIBLL = new ec_project_bakupBLL();
                new TaskFactory().StartNew(delegate {
                    try
                    {
                        string path = Path.Combine(filePath, "dbbackup");
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        path = Path.Combine(path, "sqlitebackup.db");
                        // The SQLite database is created first, then CreateAndAddBySqlit fills it,
                        // then SaveChange runs.
                        SqliteHelper.NewSqliteDatabase(path);
                        string fileOutPath = filePath + "/filebackup";
                        if (!Directory.Exists(fileOutPath))
                        {
                            Directory.CreateDirectory(fileOutPath);
                        }
                        bakupIBLL.CreateAndAddBySqlit(x.ProjectId, list_tblName, path, fileOutPath, x.ProjectIndex.ToString());
                        SqliteHelper.SaveChange();
                        using (ZipOutputStream ZipStream = new ZipOutputStream(File.Create(ZipFilesPath)))
                        {
                            // Level 0 stores entries without compression.
                            ZipStream.SetLevel(0);
                            byte[] buffer = new byte[0x1000];
                            foreach (string _fileName in Directory.GetFiles(filePath, "*.*", SearchOption.AllDirectories))
                            {
                                // Each entry name is the file path with the backup folder path
                                // removed, so the archive keeps the dbbackup and filebackup
                                // layout.
                                ZipEntry entry = new ZipEntry(_fileName.Replace(filePath, ""));
                                ZipStream.PutNextEntry(entry);
                                using (FileStream fs = new FileStream(_fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                                {
                                    int sourceBytes;
                                    do
                                    {
                                        // The final Read returns 0, that zero-length Write adds
                                        // nothing, and the loop ends.
                                        sourceBytes = fs.Read(buffer, 0, buffer.Length);
                                        ZipStream.Write(buffer, 0, sourceBytes);
                                    }
                                    while (sourceBytes > 0);
                                }
                            }
                            // The size is taken before Finish completes the archive, and it is the
                            // value the continuation stores.
                            fileSize = ZipStream.Length;
                            ZipStream.Finish();
                            ZipStream.Close();
                        }
                    }
                    catch (Exception)
                    {
                        // Closes the SQLite helper before rethrowing, so the task still ends as
                        // faulted.
                        SqliteHelper.Close();
                        throw;
                    }
                }).ContinueWith(delegate (Task t) {
                    // Runs only when the backup task completed, so no entry is recorded for a
                    // failed backup.
                    bakupIBLL.SaveEntity(x.ProjectId, x.ProjectName, ZipFilesPath, "System", "超级管理员", fileSize);
                }, TaskContinuationOptions.OnlyOnRanToCompletion);
            });
        }
    }
}
