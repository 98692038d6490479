using System.Collections.Generic;
using System.IO;
using Obmevex.Util;

namespace Obmevex.Application.Base.SystemModule
{
    /// <summary>
    /// 描 述：附件管理
    /// </summary>
    public interface AnnexesFileIBLL
    {
        /// <summary>附件夹里的文件列表</summary>
        IEnumerable<AnnexesFileEntity> GetList(string folderId);
        /// <summary>附件夹里的第一个文件，没有时为 null</summary>
        AnnexesFileEntity GetByfolderIdEntity(string folderId);
        /// <summary>按文件主键取实体</summary>
        AnnexesFileEntity GetEntity(string fileId);
        /// <summary>
        /// 保存上传的文件到 Config "AnnexesFile" 目录并记下附件行
        /// </summary>
        void SaveAnnexes(string fileId, string folderId, string fileName, int fileSize, Stream fileStream, UserInfo userInfo, string subFolder);
    }
}
