/*
 * Manages attachment files. It lists a folder's files oldest first, fetches one file by id, and
 * saves an upload both to disk under the configured AnnexesFile root and as a row in
 * lr_base_annexesfile. The file is written before the row is inserted, so a failed insert leaves
 * the file on disk with no row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Base.SystemModule
{
    /// <summary>
    /// 描 述：附件管理
    /// </summary>
    public class AnnexesFileBLL : AnnexesFileIBLL
    {
        public IEnumerable<AnnexesFileEntity> GetList(string folderId)
        {
            // Oldest first, so "the first file of a folder" is the one uploaded first.
            return SqlSugarHelper.Db.Queryable<AnnexesFileEntity>().Where(x => x.F_FolderId == folderId).ToList()
                .OrderBy(x => x.F_CreateDate).ToList();
        }

        public AnnexesFileEntity GetByfolderIdEntity(string folderId)
        {
            // Loads the whole folder list to take its earliest file; null when the folder is
            // empty.
            return GetList(folderId).FirstOrDefault();
        }

        public AnnexesFileEntity GetEntity(string fileId)
        {
            // Null when no row has that id.
            return SqlSugarHelper.Db.Queryable<AnnexesFileEntity>().First(x => x.F_Id == fileId);
        }

        public void SaveAnnexes(string fileId, string folderId, string fileName, int fileSize, Stream fileStream, UserInfo userInfo, string subFolder)
        {
            // <AnnexesFile>/<subFolder>/<userId>/<yyyyMMdd>/<fileId><ext>; an empty subFolder adds no level.
            string extension = Path.GetExtension(fileName);
            string folder = Path.Combine(Config.GetValue("AnnexesFile"), subFolder ?? "", userInfo?.userId ?? "System", DateTime.Now.ToString("yyyyMMdd"));
            // Creates every missing level and does nothing when the folder already exists.
            Directory.CreateDirectory(folder);
            string filePath = Path.Combine(folder, fileId + extension);
            // File.Create truncates an existing file, so the same fileId and extension on the same
            // day replace the earlier content.
            using (FileStream file = File.Create(filePath))
            {
                // Rewinds a stream the caller may already have read; a non-seekable stream is
                // copied from its current position.
                if (fileStream.CanSeek) fileStream.Seek(0, SeekOrigin.Begin);
                fileStream.CopyTo(file);
            }
            AnnexesFileEntity entity = new AnnexesFileEntity
            {
                F_Id = fileId,
                F_FolderId = folderId,
                F_FileName = fileName,
                F_FilePath = filePath,
                F_FileSize = fileSize.ToString(),
                F_FileExtensions = extension,
                F_FileType = extension.TrimStart('.'),
                F_CreateDate = DateTime.Now,
                F_CreateUserId = userInfo?.userId,
                F_CreateUserName = userInfo?.realName
            };
            // The row records fileSize as passed in, not the number of bytes copied.
            SqlSugarHelper.Db.Insertable(entity).ExecuteCommand();
        }
    }
}
