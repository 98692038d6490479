/*
 * Serves attachment endpoints under the api/AnnexesApi prefix, behind the login and token filters.
 * Drawing configuration files are plain files in the folder named by the DrawingConfigFile
 * setting. One action writes an upload there unless that name already exists, one lists bare file
 * names, and one streams a named file back once its path checks out inside that folder. General
 * attachments go through the annexes business object instead. An upload is stored under a new Guid
 * and that Guid is returned. The download and folder lookup actions then use it to find the stored
 * record and its path on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Obmevex.Util;
using Obmevex.Application.Base.SystemModule;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 附件相关接口
    /// </summary>
    [RoutePrefix("api/AnnexesApi")]
    [HandlerApiLogin]
    [TokenAuthorize]
    public class AnnexesApiController : WebApiControllerBase
    {

        /// <summary>
        /// Business object used by every general attachment action; a new one is created with each
        /// controller instance.
        /// </summary>
        AnnexesFileIBLL annexesFileIBLL = new AnnexesFileBLL();

        #region 图纸配置相关

        /// <summary>
        /// 图纸配置文件上传
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public string DrawingConfigFileUpload()
        {

            // Read outside the try block, so an exception from reading the setting propagates
            // instead of becoming the "failure" reply.
            string AbsolutePath = Config.GetValue("DrawingConfigFile");
            try
            {
                // Only the form part named "file" is read; any other uploaded parts are ignored.
                HttpPostedFile file = HttpContext.Current.Request.Files["file"];//当项目中只上传一个文件时使用

                //判断传过来的文件是否为空
                if (file == null)
                {
                    return "未选择文件";
                }
                // Path.GetFileName drops any directory part the client sent, e.g. "C:\docs\a.dwg"
                // becomes "a.dwg", so the target path is the configured folder plus a bare name.
                string fileName = Path.GetFileName(file.FileName);
                int fileSize = file.ContentLength;
                Stream fileStream = file.InputStream;
                // Joined with a forward slash, which Path.GetDirectoryName accepts on Windows, so
                // folderPath is the configured folder; CreateDirectory makes it if absent and does
                // nothing if it exists.
                var ActualFullName = String.Format("{0}/{1}", AbsolutePath, fileName);
                string folderPath = Path.GetDirectoryName(ActualFullName);
                Directory.CreateDirectory(folderPath);

                // When a file of this name already exists it is kept as is, nothing is written,
                // and the method still returns the success message below.
                if (!File.Exists(ActualFullName))
                {
                    using (FileStream fstream = File.Create(ActualFullName))
                    {
                        // Rewinds the request stream so the copy starts at byte zero whatever its
                        // current position.
                        fileStream.Seek(0, SeekOrigin.Begin);
                        fileStream.CopyTo(fstream);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, such as an I/O error creating the folder or file, yields the
                // plain string "failure" rather than an error status.
                return "failure";
            }

            return "已经上传到服务器。";
        }

        /// <summary>
        /// 图纸配置文件列表
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult DrawingConfigFileList()
        {
            // Stays empty when the folder does not exist, so the caller then gets a success result
            // with an empty list.
            List<string> list = new List<string>();
            string AbsolutePath = Config.GetValue("DrawingConfigFile");
            if (Directory.Exists(AbsolutePath))
            {
                // GetFiles without a search option reads only the top folder, so files in
                // subfolders are not listed.
                foreach (string File in System.IO.Directory.GetFiles(AbsolutePath))
                {
                    if (FileDownHelper.FileExists(File))
                    {
                        // Only the file name is kept, whatever the path separator, so callers get
                        // bare names that can be passed back to DrawingConfigFileDownFile.
                        list.Add(Path.GetFileName(File));
                    }
                }
            }

            return Success(list);
        }

        /// <summary>
        /// 文件下载
        /// </summary>
        /// <param name="FileName">文件全称（带后缀）</param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult DrawingConfigFileDownFile(string FileName)
        {
            try
            {
                string AbsolutePath = Config.GetValue("DrawingConfigFile");
                if (Directory.Exists(AbsolutePath))
                {
                    // The caller's name is appended as given, so it may hold relative parts such
                    // as "..\x"; the containment check below resolves the full path before any
                    // download starts.
                    string filePath = AbsolutePath + @"\" + FileName;
                    // If the folder, the containment check or the existence check fails, nothing
                    // is streamed, yet the method still returns the same success result below.
                    if (IsInsideFolder(AbsolutePath, filePath) && FileDownHelper.FileExists(filePath))
                    {
                        FileDownHelper.DownLoadnew(AbsolutePath + @"\" + FileName);
                    }
                }
                return Success("准备下载");
            }
            catch (Exception ex)
            {
                // The exception message is returned to the caller through Fail.
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// Turns both paths into absolute form and tests a case-insensitive prefix match. The base
        /// gets a trailing separator so a sibling folder with the same prefix does not match: with
        /// base C:\cfg, C:\cfg2\a.dwg fails because it does not start with C:\cfg\. A path that
        /// climbs out, such as C:\cfg\..\b.dwg, resolves to C:\b.dwg and fails too.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string filePath)
        {
            // Trimming first, then appending one separator, gives the same prefix whether or not
            // the setting ends in a slash.
            string baseFull = Path.GetFullPath(basePath).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string fileFull = Path.GetFullPath(filePath);
            return fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region 附件上传
        /// <summary>
        /// 文件上传
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public string UploadFile()
        {
            // Created before the try block; the same Guid is passed as both id and key to
            // SaveAnnexes and is what the caller receives on success.
            string FileId = Guid.NewGuid().ToString();
            try
            {

                // The current user is passed to SaveAnnexes along with the file.
                UserInfo userInfo = LoginUserInfo.Get();
                HttpPostedFile file = HttpContext.Current.Request.Files["file"];//当项目中只上传一个文件时使用
                //判断传过来的文件是否为空
                if (file == null)
                {
                    return "未选择文件";
                }
                string fileName = Path.GetFileName(file.FileName);
                int fileSize = file.ContentLength;
                Stream fileStream = file.InputStream;
                // The key value handed to SaveAnnexes is the same Guid as the file id.
                string keyValue = FileId;
                this.annexesFileIBLL.SaveAnnexes(FileId, keyValue, fileName,  fileSize, fileStream, userInfo,"");
            }
            catch (Exception)
            {
                // On any failure the string "failure" comes back in place of an id, so callers
                // tell the two apart by the returned text.
                return "failure";
            }

            return FileId;
        }

        /// <summary>
        /// 文件下载
        /// </summary>
        /// <param name="fileId">文件Id</param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult DownFile(string fileId)
        {
            try
            { 
                // The stored record supplies F_FilePath, the on-disk location used below.
                AnnexesFileEntity annexesFileEntity = this.annexesFileIBLL.GetEntity(fileId);
                if (annexesFileEntity == null)
                {
                    return Fail("不存在的FileId");
                }
                string pathFile = annexesFileEntity.F_FilePath;             
                var logger = log4net.LogManager.GetLogger("Info");
                // The path is logged at Info level before the existence check, so failed downloads
                // are traced too.
                logger.Info( "待下载的文件地址为："+pathFile);
                if (FileDownHelper.FileExists(pathFile))
                {
                    FileDownHelper.DownLoadnew(pathFile);
                    // Success is returned with an empty string after the file has been handed to
                    // DownLoadnew.
                    return Success("");
                }
                else
                {
                    // A known id whose file is gone gets a different message from an unknown id,
                    // so the two cases stay distinguishable.
                    return Fail("服务器中不存在dwg文件");
                }
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
           

        }


        /// <summary>
        /// 获取文件夹中的第一个文件信息
        /// </summary>
        /// <param name="folderId">文件夹Id</param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(AnnexesFileEntity))]
        public IHttpActionResult GetFileEntity(string folderId)
        {
            try
            {
                // Starts as a blank entity, so an empty folder returns a blank object with Success
                // rather than null or an error.
                AnnexesFileEntity annexesFileEntity = new AnnexesFileEntity();
                List<AnnexesFileEntity> listAnnex = this.annexesFileIBLL.GetList(folderId).ToList();
                if (  listAnnex!= null && listAnnex.Count>0)
                {
                    // Only the first item in the order GetList returns is used; further files in
                    // the folder are ignored.
                    annexesFileEntity = listAnnex[0];
                }
                return Success(annexesFileEntity);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }

        }
        #endregion
    }
}
