/*
 * Distributes and receives client update packages stored in the folder named by the SWSUpdateFile
 * setting. The download actions hash the stored zip with 32-character MD5 and compare it to the
 * hash the client sends; on a mismatch the file is streamed to the response, otherwise a no-update
 * message is returned. The upload action checks a password parameter and accepts a zip only if it
 * contains SignalManage.exe, then writes it into the same folder under its uploaded name.
 * IsInsideFolder keeps a caller-chosen package name from resolving to a path outside that folder.
 */
using Obmevex.Application.Base.SystemModule;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

using Obmevex.Util;
using System.Web.Http;
using System.Web.UI;
using Microsoft.AspNet.SignalR.Infrastructure;
using System.Security.AccessControl;
using System.Drawing.Imaging;
using Obmevex.Loger;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util.SqlSugar;
using Microsoft.AspNet.SignalR;
using Obmevex.Application.Web.Hubs;

// 上传更新文件
namespace Obmevex.Application.Web.AppApi
{
    [RoutePrefix("api/UpdateApi")]
    [HandlerApiLogin(FilterMode.Login)]
    public class UpdateApiController : WebApiControllerBase
    {
        [HttpGet]
        public IHttpActionResult UpdateFile(string MD5,string pkgName= "Exe-X64")
        {            
            try
            {
                // The extension is always appended, so the default package name resolves to
                // Exe-X64.zip.
                pkgName += ".zip";
                string resDir = Config.GetValue("SWSUpdateFile");
                if (!Directory.Exists(resDir))
                {
                    return BadRequest("更新文件夹在服务器中不存在");
                }
                string fileName = Path.Combine(resDir, pkgName);
                // Rejects names that resolve outside the update folder, for example a pkgName
                // containing ..\ segments.
                if (!IsInsideFolder(resDir, fileName))
                {
                    return BadRequest("更新包名称无效");
                }
                if (!FileDownHelper.FileExists(fileName))
                {
                    return BadRequest("更新文件"+ fileName.Substring(2) + "在服务器中不存在");
                }
                var fileBuffer = File.ReadAllBytes(fileName);
                var mdStr = Md5Helper.Encrypt(fileBuffer, 32);
                // Any hash other than the current package's, including a null or empty MD5,
                // triggers the download.
                if (MD5 != mdStr)
                {
                    FileDownHelper.DownLoadnew(fileName);
                    return Success("正在下载");
                }
                else
                {
                    return Success("无需更新");
                }

            }
            catch (Exception ex)
            {

                return Fail("其他错误。"+ex.Message);
            }
  
        }
        /// <summary>
        /// Both paths are made absolute so relative segments collapse before the prefix test, and
        /// the comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            string root = Path.GetFullPath(baseDir);
            // The trailing separator stops a sibling folder with a longer name, such as update2
            // beside update, from passing the prefix test.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        [HttpPost]
        public IHttpActionResult UploadFile(string adminPwd)
        {
            string appName = "SignalManage";
            try
            {
                //身份验证
                if (adminPwd != "<ADMIN_PASSWORD>")
                {
                    // A wrong password returns a failure before any file is read.
                    return Fail("adminPwd参数（密码）不对");
                }
                // 校验是压缩文件
                var httpRequest = HttpContext.Current.Request;
                var files = httpRequest.Files;    
                if(files == null || files.Count == 0)
                {
                    return Fail("未选择文件");
                }
                // Only the first posted file is examined; any others are ignored.
                var file = files[0];
                var fileName = Path.GetFileName(file.FileName);
                if (!fileName.ToLower().EndsWith(".zip"))
                {
                    return Fail("请上传zip格式的更新包。");
                }
                // 校验内含程序
                Stream fs = file.InputStream;
                bool bWithExe = false;
                ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry = null;
                // The zip check reads the upload stream directly instead of unpacking it to disk.
                using (ICSharpCode.SharpZipLib.Zip.ZipInputStream s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(fs))
                {
                    // Leaving the upload stream open lets it be rewound and copied to disk after
                    // the zip check.
                    s.IsStreamOwner = false;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        if (theEntry.IsDirectory)
                        {                            
                            continue;
                        }
                        else
                        {
                            // The check compares the full entry name, so SignalManage.exe matches
                            // only at the root of the archive, in any letter case.
                            if (theEntry.Name.ToLower() == appName.ToLower() + ".exe")//扫描查找到需要的文件
                            {
                                bWithExe = true;
                            }
                        }
                    }
                    s.Close();
                }
                if (!bWithExe)
                {
                    return Fail("未在zip中找到" + appName + ".exe");
                }
                // 保存在本地

                //确定文件保存位置
                string resDir = Config.GetValue("SWSUpdateFile");
                if (!File.Exists(resDir))
                {
                    Directory.CreateDirectory(resDir);
                }

                // File.Create overwrites an existing package of the same name; the stream is
                // rewound first because the zip scan read it to the end.
                using (FileStream r = File.Create(Path.Combine(resDir, fileName)))
                {
                    fs.Seek(0, SeekOrigin.Begin);
                    fs.CopyTo(r);
                }

                return Success("上传成功。");
            }
            catch (Exception ex)
            {

                return Fail("上传更新包错误。"+ex.Message);
            }

        }
        /// <summary>
        /// Works like UpdateFile but always serves StartCAD.zip, and it reports exceptions as
        /// BadRequest rather than Fail.
        /// </summary>
        [HttpGet]
        public IHttpActionResult UpdateCAD(string MD5)
        {
            string fileName = "StartCAD.zip";
            try
            {
                string resDir = Config.GetValue("SWSUpdateFile");
                if (!Directory.Exists(resDir))
                {
                    return BadRequest("更新文件夹在服务器中不存在");
                }
                string filePath = Path.Combine(resDir, fileName);
                if (!FileDownHelper.FileExists(filePath))
                {
                    return BadRequest("更新文件" + filePath.Substring(2) + "在服务器中不存在");
                }
                var fileBuffer = File.ReadAllBytes(filePath);
                var mdStr = Md5Helper.Encrypt(fileBuffer, 32);
                if (MD5 != mdStr)
                {
                    FileDownHelper.DownLoadnew(filePath);
                    return Success("正在下载");
                }
                else
                {
                    return Success("无需更新");
                }

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
            
        }

      
    }
}
