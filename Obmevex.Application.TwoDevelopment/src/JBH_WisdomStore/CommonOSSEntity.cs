/*
 * Describes one row of Store_CommonOSS, which records a file's type, path, upload state and error
 * details, together with the id and type of the record it belongs to. Create and Modify stamp the
 * key and timestamps before CommonOSSService inserts or updates the row.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// OSS文件保存表
    /// </summary>
    [Table("Store_CommonOSS")]
    public class CommonOSSEntity
    {
        #region 属性成员
        /// <summary>
        /// OSSID
        /// </summary>
        [Column("OSSID")]
        public string OSSId { get; set; }
        /// <summary>
        /// 文件类型，xls，doc，excel，txt，csv等
        /// </summary>
        [Column("FILETYPE")]
        public string FileType { get; set; }
        /// <summary>
        /// OSS路径
        /// </summary>
        [Column("FILEPATH")]
        public string FilePath { get; set; }
        /// <summary>
        /// 上传状态，0 未上传，1 已上传，2，上传失败
        /// </summary>
        [Column("STATE")]
        public int? State { get; set; }
        /// <summary>
        /// 错误代码
        /// </summary>
        [Column("ERRORCODE")]
        public string ErrorCode { get; set; }
        /// <summary>
        /// 错误消息
        /// </summary>
        [Column("ERRORMESSAGE")]
        public string ErrorMessage { get; set; }
        /// <summary>
        /// 管理的主表id
        /// </summary>
        [Column("MANAGEID")]
        public string ManageId { get; set; }
        /// <summary>
        /// 管理表类型，1 客户入金通知，2 客户出金通知
        /// </summary>
        [Column("MANAGETYPE")]
        public int? ManageType { get; set; }
        /// <summary>
        /// 录入人
        /// </summary>
        [Column("USERID")]
        public string UserId { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        #endregion
        #region 扩展操作
        /// <summary>
        /// Gives a new row a fresh GUID key and a CreateDate of now. Unlike the add-fee entity, it
        /// sets no default status, so State stays whatever the caller assigned.
        /// </summary>
        public void Create()
        {
            this.OSSId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// Forces the key to the given value and stamps ModifyDate. CreateDate is left as the
        /// caller set it.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.OSSId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
