/*
 * Handles project backup records, makes backup archives in the background, restores a project from
 * an uploaded archive and streams a stored archive as a download. A backup copies the listed
 * tables into a new SQLite file under a unique folder, puts project files in a sibling folder,
 * stores both uncompressed in a zip, and saves the backup record from a continuation only when
 * packing succeeded. A restore checks the uploaded file's size, unpacks it into a fresh folder
 * while skipping entries that resolve outside it, and passes the unpacked database and file folder
 * to the business layer. The SqliteHelper calls in a backup must run in order: create the
 * database, copy the data, then SaveChange, or Close on failure.
 */
using ICSharpCode.SharpZipLib.Zip;
using Obmevex.Application.Base.SystemModule;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.Web.Common;
using Obmevex.Loger;
using Obmevex.Util;
using Obmevex.Util.Operat;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 项目备份、还原
    /// </summary>
    public class ec_project_bakupController : MvcControllerBase
    {
        /// <summary>
        /// One business-layer instance per controller; every action goes through it.
        /// </summary>
        private ec_project_bakupIBLL ec_project_bakupIBLL = new ec_project_bakupBLL();

        #region 视图功能
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }
        #endregion

        #region 获取数据
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = ec_project_bakupIBLL.GetList(queryJson, paginationobj);
            var jsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(jsonData);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue)
        {
            var data = ec_project_bakupIBLL.GetEntity(keyValue);
            var jsonData = new
            {
                data = data,
                error = (object)null,
                state = "success",
                size = 0
            };
            return Success(jsonData);
        }
        #endregion

        #region 提交数据

        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue)
        {
            ec_project_bakupIBLL.DeleteEntity(keyValue);
            return Success("删除成功！", "项目备份", OperationType.Delete);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity)
        {
            ec_project_bakupEntity entity = strEntity.ToObject<ec_project_bakupEntity>();
            // The form save goes through OnlySaveEntity, while backups write their record through
            // the SaveEntity overload in ProjectBackup's continuation.
            ec_project_bakupIBLL.OnlySaveEntity(keyValue, entity);
            return Success("保存成功！", "项目备份", string.IsNullOrEmpty(keyValue) ? OperationType.Add : OperationType.Edit);
        }
        #endregion

        #region 项目备份
        /// <summary>
        /// 项目备份
        /// </summary>
        /// <param name="ProjectId">项目ID</param>
        /// <param name="ProjectIndex">项目标号</param>
        /// <param name="ProjectName">项目名称</param>
        /// <returns></returns>
        public ActionResult ProjectBackup(string ProjectId, string ProjectIndex, string ProjectName)
        {
            // Read during the request so the continuation, which runs later, can use the user's ID
            // and name.
            UserInfo userInfo = LoginUserInfo.Get();
            //获取表
            List<string> list_tblName = BackupTable.GetBackupTableList();
            // The annex file table is added to the table list for backup only.
            list_tblName.Add("lr_base_annexesfile");
            // Splitting on invalid file-name characters and joining with "_" replaces each of
            // them. On Windows, for example, "P:1" becomes "P_1_备份_" followed by the 14-digit
            // timestamp.
            string backName = string.Join("_", (ProjectName + "_备份_" + DateTime.Now.ToString("yyyyMMddHHmmss")).Split(Path.GetInvalidFileNameChars()));
            // Layout is root/Backup/userId/yyyyMMdd/guid/backName. The GUID gives every run its
            // own folder, so two backups started in the same second don't collide.
            string filePath = string.Format("{0}/{1}/{2}/{3}/{4}/{5}",
                Config.GetValue("AnnexesFile"), "Backup", LoginUserInfo.Get().userId, DateTime.Now.ToString("yyyyMMdd"),
                Guid.NewGuid().ToString("D"), backName);
            // The zip sits beside the backup folder, not inside it, so the file listing that is
            // zipped below never includes the archive itself.
            string ZipFilesPath = filePath + ".zip";
            long fileSize = 0;
            // Both flags are set inside the task and read by the continuation, which runs only
            // after the task ends.
            bool backupOk = false;
            TaskFactory factory = new TaskFactory();
            // The task is not awaited. The action returns at once with an in-progress message, and
            // a failure is only logged.
            factory.StartNew(() =>
            {
                try
                {
                    //打包文件处理
                    //创建临时路径
                    string dbSqlitePath = System.IO.Path.Combine(filePath, "dbbackup");
                    if (!Directory.Exists(dbSqlitePath))
                    {
                        Directory.CreateDirectory(dbSqlitePath);
                    }
                    // From here on the variable holds the database file path, not its folder.
                    dbSqlitePath = System.IO.Path.Combine(dbSqlitePath, "sqlitebackup.db");
                    //创建并连接sqlite
                    SqliteHelper.NewSqliteDatabase(dbSqlitePath);

                    //创建临时路径
                    string fileSqlitePth = filePath + "/filebackup";
                    if (!Directory.Exists(fileSqlitePth))
                    {
                        Directory.CreateDirectory(fileSqlitePth);
                    }
                    //备份数据库
                    ec_project_bakupIBLL.CreateAndAddBySqlit(ProjectId, list_tblName, dbSqlitePath, fileSqlitePth, ProjectIndex);

                    // Data must be written to the SQLite file before its folder is zipped below.
                    SqliteHelper.SaveChange();

                    // Level 0 stores entries without compression.
                    ZipOutputStream ZipOut = new ZipOutputStream(System.IO.File.Create(ZipFilesPath));
                    //设置压缩级别
                    ZipOut.SetLevel(0);
                    byte[] buff = new byte[4096];

                    //获取指定文件夹内的所有文件全名（包含路径）
                    string[] ArrFiles = Directory.GetFiles(filePath, "*.*", SearchOption.AllDirectories);
                    foreach (string file in ArrFiles)
                    {
                        // Removing the backup folder prefix makes entry names relative, so they
                        // start with the dbbackup or filebackup subfolder. Decompress rebuilds
                        // that layout and then reads those two paths back.
                        ZipEntry entry = new ZipEntry(file.Replace(filePath, ""));
                        ZipOut.PutNextEntry(entry);
                        using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            int size;
                            // Copies in 4096-byte chunks until Read returns 0.
                            do
                            {
                                size = fs.Read(buff, 0, buff.Length);
                                ZipOut.Write(buff, 0, size);
                            } while (size > 0);
                        }
                    }
                    // The size is taken before Finish, and the continuation stores this value in
                    // the backup record.
                    fileSize = ZipOut.Length;
                    ZipOut.Finish();
                    ZipOut.Close();
                    backupOk = true;
                }
                catch (Exception ex)
                {
                    // Closes SQLite and logs the error. backupOk stays false, so no backup record
                    // is saved.
                    SqliteHelper.Close();
                    Logger.Error("项目备份异常：" + ex.Message);
                    return;
                }
            }).ContinueWith(t =>
            {
                // Nothing is recorded unless packing finished.
                if (!backupOk)
                {
                    return;
                }
                //保存备份信息
                ec_project_bakupIBLL.SaveEntity(ProjectId,
                    ProjectName,
                    ZipFilesPath,
                    userInfo.userId,
                    userInfo.realName,
                    fileSize);
            });
            return Success("项目备份中...");
        }
        #endregion

        #region 项目还原
        /// <summary>
        /// 项目还原
        /// </summary>
        /// <param name="ProjectIndex">项目标号</param>
        /// <param name="fileId">文件ID</param>
        /// <returns></returns>
        public ActionResult ProjectRestore(string ProjectIndex, string fileId)
        {
            try
            {
                // The uploaded archive is looked up by its folder ID, and null means the upload is
                // not finished.
                AnnexesFileEntity fileEntity = new AnnexesFileBLL().GetByfolderIdEntity(fileId);
                if (fileEntity == null)
                {
                    return Fail("文件未上传完成，项目还原异常！！！");
                }
                // F_FileSize is divided down from bytes to megabytes. For example, 524288000 bytes
                // gives exactly 500, which passes because only values above 500 fail. A
                // non-numeric size throws and ends up in the catch below.
                double fileSize = double.Parse(fileEntity.F_FileSize) / 1024 / 1024;
                if (fileSize > 500)
                {
                    return Fail("ZIP文件大于限制值500M，项目还原异常！！！");
                }
                if (!string.IsNullOrWhiteSpace(fileEntity?.F_FilePath))
                {
                    // Each restore gets its own GUID folder under BackupDecompress, so earlier
                    // unpacked data is never mixed in.
                    string filePath = string.Format("{0}/{1}/{2}/{3}/{4}",
                        Config.GetValue("AnnexesFile"), "BackupDecompress", LoginUserInfo.Get().userId,
                        DateTime.Now.ToString("yyyyMMdd"),
                        Guid.NewGuid().ToString("D"));

                    if (!Directory.Exists(filePath))
                    {
                        Directory.CreateDirectory(filePath);
                    }
                    Decompress(filePath, fileEntity.F_FilePath, ProjectIndex);
                }

            }
            catch (Exception ex)
            {
                // Any exception from the lookup, the unpacking or the data restore gives the same
                // failure message.
                return Fail("项目还原异常！");
            }
            return Success("项目还原成功！");
        }
        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="unZipDir">解压文件存放位置</param>
        /// <param name="zipFilePath">zip文件</param>
        public void Decompress(string unZipDir, string zipFilePath, string ProjectIndex)
        {
            byte[] data = new byte[2048];
            int size = 2048;
            ZipEntry entry = null;
            // Reads entries one by one and writes each into unZipDir. Only then are the unpacked
            // database and files handed to RestoreBySqlite.
            using (ZipInputStream s = new ZipInputStream(System.IO.File.OpenRead(zipFilePath)))
            {
                while ((entry = s.GetNextEntry()) != null)
                {
                    if (entry.IsDirectory)
                    {
                        // A directory entry that resolves outside unZipDir is skipped.
                        if (!IsInsideFolder(unZipDir, unZipDir + "/" + entry.Name))
                        {
                            continue;
                        }
                        if (!Directory.Exists(unZipDir + "/" + entry.Name))
                        {
                            Directory.CreateDirectory(unZipDir + "/" + entry.Name);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(entry.Name))
                        {
                            string path = unZipDir + "/" + entry.Name;
                            // Both separator kinds are turned into the platform separator, so
                            // names stored with backslashes still map to subfolders.
                            path = path.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar);
                            // An entry such as "../x.db" resolves above unZipDir and is skipped,
                            // not written.
                            if (!IsInsideFolder(unZipDir, path))
                            {
                                continue;
                            }
                            if (!Directory.Exists(Path.GetDirectoryName(path)))
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(path));
                            }
                            using (FileStream fileStreams = System.IO.File.Create(path))
                            {
                                // Copies the current entry in 2048-byte chunks until Read returns
                                // 0 at the entry's end.
                                while (true)
                                {
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        fileStreams.Write(data, 0, size);
                                    }
                                    else break;
                                }
                                fileStreams.Close();
                            }
                        }
                    }

                }
                s.Close();
            }
            //恢复备份
            //获取表
            List<string> list_tblName = BackupTable.GetBackupTableList();
            // These paths match the dbbackup/sqlitebackup.db and filebackup layout that
            // ProjectBackup zips.
            var dbPath = Path.Combine(unZipDir, "dbbackup", "sqlitebackup.db");
            var filePath = Path.Combine(unZipDir, "filebackup");
            ec_project_bakupIBLL.RestoreBySqlite(list_tblName, dbPath, filePath, ProjectIndex);
        }
        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        /// <param name="baseDir">目录</param>
        /// <param name="path">路径</param>
        /// <returns></returns>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            // The trailing separator stops a sibling such as "...\dirX" from passing as inside
            // "...\dir". The comparison ignores case.
            string root = Path.GetFullPath(baseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region 项目备份文件下载
        /// <summary>
        /// 项目备份下载
        /// </summary>
        /// <param name="projectBakupID"></param>
        public void BackupDown(string projectBakupID)
        {
            ec_project_bakupEntity bupInfo = ec_project_bakupIBLL.GetEntity(projectBakupID);
            if (bupInfo != null)
            {
                // Takes the first annex file in the backup's folder, and First throws if the
                // folder has none.
                AnnexesFileEntity fileEntity = new AnnexesFileBLL().GetList(bupInfo.FolderId).First();

                if (!string.IsNullOrEmpty(fileEntity?.F_FilePath))
                {
                    FileInfo fileinfo = new FileInfo(fileEntity?.F_FilePath);
                    if (fileinfo.Exists)
                    {

                        // The download name comes from the record's BakupName. It is URL-encoded
                        // below so non-ASCII names survive in the header.
                        string filename = bupInfo.BakupName + ".zip";

                        FileStream fs = new FileStream(fileEntity?.F_FilePath, FileMode.Open);
                        // The whole archive is read into one byte array before it is written to
                        // the response.
                        byte[] bytes = new byte[(int)fs.Length];
                        fs.Read(bytes, 0, bytes.Length);
                        fs.Close();
                        Response.Charset = "UTF-8";
                        Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
                        Response.ContentType = "application/octet-stream";
                        Response.AddHeader("Content-Disposition", "attachment; filename=" + Server.UrlEncode(filename));
                        Response.BinaryWrite(bytes);
                        Response.Flush();
                        // Ends the response after the bytes are flushed, so nothing else is
                        // written to it.
                        Response.End();
                    }
                }
            }
        }
        #endregion
    }
}
