/*
 * Sends file contents to the current HTTP response as an attachment. Each public download method
 * loads the whole content into a byte array and passes it to Send. Send clears the response,
 * writes the headers and body, and ends the request.
 */
using System.IO;
using System.Web;

namespace Obmevex.Util
{
    /// <summary>
    /// 把文件或流作为附件写给当前请求的 Response
    /// </summary>
    public static partial class FileDownHelper
    {
        /// <summary>
        /// 文件是否存在
        /// </summary>
        public static bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        /// <summary>
        /// 按路径下载，附件名取文件名
        /// </summary>
        public static void DownLoadnew(string filePath)
        {
            // Backslashes are turned into slashes first, so Path.GetFileName finds the name with
            // either separator.
            Send(File.ReadAllBytes(filePath), Path.GetFileName(filePath.Replace('\\', '/')), "application/octet-stream");
        }

        /// <summary>
        /// 下载 root 下的 filePath（root 为空时 filePath 即全路径），附件名为 fileName
        /// </summary>
        public static void DownLoad(string root, string filePath, string fileName)
        {
            // Path.Combine returns filePath alone when filePath is rooted.
            string path = string.IsNullOrEmpty(root) ? filePath : Path.Combine(root, filePath);
            Send(File.ReadAllBytes(path), fileName, "application/octet-stream");
        }

        /// <summary>
        /// 下载流
        /// </summary>
        public static void DownLoad(Stream stream, string fileName, string contentType)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                Send(ms.ToArray(), fileName, contentType);
            }
        }

        /// <summary>
        /// 写出字节并结束本次输出（之后框架再写的内容不再发出）
        /// </summary>
        internal static void Send(byte[] data, string fileName, string contentType)
        {
            var context = HttpContext.Current;
            var response = context.Response;
            response.Clear();
            response.ContentType = contentType;
            // The file name is URL-encoded so non-ASCII names survive in the header; spaces become
            // +.
            response.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(fileName));
            response.AddHeader("Content-Length", data.Length.ToString());
            response.BinaryWrite(data);
            response.Flush();
            // SuppressContent and CompleteRequest keep later pipeline output from being added
            // after the file bytes.
            response.SuppressContent = true;
            if (context.ApplicationInstance != null) context.ApplicationInstance.CompleteRequest();
        }
    }
}
