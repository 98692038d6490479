using System;
using SqlSugar;

namespace Obmevex.Application.Base.SystemModule
{
    /// <summary>
    /// 描 述：附件文件（lr_base_annexesfile）。F_FolderId groups the files of one upload box.
    /// </summary>
    [SugarTable("lr_base_annexesfile")]
    public class AnnexesFileEntity
    {
        /// <summary>文件主键</summary>
        [SugarColumn(IsPrimaryKey = true)]
        public string F_Id { get; set; }
        /// <summary>附件夹主键</summary>
        public string F_FolderId { get; set; }
        /// <summary>文件名称</summary>
        public string F_FileName { get; set; }
        /// <summary>文件路径</summary>
        public string F_FilePath { get; set; }
        /// <summary>文件大小（字节，文本）</summary>
        public string F_FileSize { get; set; }
        /// <summary>文件扩展名（带点）</summary>
        public string F_FileExtensions { get; set; }
        /// <summary>文件类型（扩展名不带点）</summary>
        public string F_FileType { get; set; }
        /// <summary>创建时间</summary>
        public DateTime? F_CreateDate { get; set; }
        /// <summary>创建人Id</summary>
        public string F_CreateUserId { get; set; }
        /// <summary>创建人</summary>
        public string F_CreateUserName { get; set; }
    }
}
