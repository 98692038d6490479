/*
 * Maps a row of view_Store_Product_Tag to TagId, TagName and a nullable SortCode. Create gives a
 * new tag its key and default sort position.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Obmevex.DataBase.Repository;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 产品标签
    /// </summary>
    /// 
    [Table("view_Store_Product_Tag")]
    public class ProductTagEntity 
    { 
        #region 实体成员
        /// <summary>
        /// 标签id
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TagId")]
        public string TagId { get; set; }
        /// <summary>
        /// 标签名称
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TagName")]
        public string TagName { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("SortCode")]
        public Int32? SortCode { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
        /// 创建
        /// </summary>
        public void Create()
        {
            // A new GUID in the default 36-character text form, so each created tag gets a
            // distinct TagId.
            this.TagId = Guid.NewGuid().ToString();
            // Tags start at SortCode 99 rather than null until a caller sets another value.
            this.SortCode = 99;
        }
        /// <summary>
        /// 编辑
        /// </summary>
        public void Modify(string keyValue)
        {
            
        }
        #endregion
    }
}
