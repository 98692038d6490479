/*
 * Maps one WX_OrganizeInfo row: certificate type, number, address and photo, linked to a record
 * through APPMainId. Create and Modify fill in the key and a timestamp. The organize-info service
 * calls one of them just before it inserts or updates, depending on whether a key was passed.
 * Neither method records which user made the change.
 */
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2025-05-31 13:37
    /// 描 述：实体类:主体信息
    /// </summary>
    [Table("WX_OrganizeInfo")]
    public class OrganizeInfoEntity
    {
        #region 实体成员
        /// <summary>
        /// 主体信息Id
        /// </summary>
        [Column("ORGANIZEINFOID")]
        public string OrganizeInfoId { get; set; }
        /// <summary>
        /// 公众号Id
        /// </summary>
        [Column("APPMAINID")]
        public string APPMainId { get; set; }
        /// <summary>
        /// 证件类型
        /// </summary>
        [Column("CERTIFICATETYPE")]
        public int? CertificateType { get; set; }
        /// <summary>
        /// 证件号码
        /// </summary>
        [Column("CERTIFICATENUMBER")]
        public string CertificateNumber { get; set; }
        /// <summary>
        /// 证件地址
        /// </summary>
        [Column("CERTIFICATEADDRESS")]
        public string CertificateAddress { get; set; }
        /// <summary>
        /// 证件照片
        /// </summary>
        [Column("CERTIFICATEPHOTO")]
        public string CertificatePhoto { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        #endregion
        #region 扩展操作
        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // A fresh GUID string overwrites any key already set, so each insert gets its own id.
            this.OrganizeInfoId = Guid.NewGuid().ToString();
            // Local server time from DateTime.Now. ModifyDate stays null on a new row.
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from the caller rather than from the entity body, so the update
            // targets keyValue even if OrganizeInfoId held something else.
            this.OrganizeInfoId = keyValue;
            // CreateDate is not touched here, so whatever the entity carries for it goes along
            // with the update.
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
