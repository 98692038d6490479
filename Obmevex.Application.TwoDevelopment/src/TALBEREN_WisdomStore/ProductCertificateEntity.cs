/*
 * Maps a row of view_Store_Product_Certificate to CertificateId, Title and a nullable SortCode.
 * Create prepares a new object and Modify assigns an existing key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Obmevex.DataBase.Repository;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 产品认证
    /// </summary>
    /// 
    [Table("view_Store_Product_Certificate")]
    public class ProductCertificateEntity 
    { 
        #region 实体成员
        /// <summary>
        /// 认证标识
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CertificateId")]
        public string CertificateId { get; set; }
        /// <summary>
        /// 认证标题
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("Title")]
        public string Title { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("SortCode")]
        public Int32? SortCode { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// Gives a new certificate its own key and the default sort position; it should run before
        /// the object is used as a new row.
        /// </summary>
        public void Create()
        {
            // Guid.NewGuid().ToString() yields a 36-character text, 32 hex digits and four
            // hyphens, so each call gives a different CertificateId.
            this.CertificateId = Guid.NewGuid().ToString();
            // SortCode starts at 99 instead of null.
            this.SortCode = 99;
        }
        /// <summary>
        /// 编辑
        /// </summary>
        public void Modify(string keyValue)
        {
            // Copies keyValue into CertificateId, replacing any key set earlier, for example one
            // set by Create.
            this.CertificateId = keyValue;
        }
        #endregion
    }
}
