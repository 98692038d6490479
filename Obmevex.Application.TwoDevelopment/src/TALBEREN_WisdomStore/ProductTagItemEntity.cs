/*
 * Maps a row of view_Store_Product_TagItem to a tag value: its TagItemId, the TagId it belongs to,
 * TagItemName and a nullable SortCode. Create prepares a new object and Modify assigns an existing
 * key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Obmevex.DataBase.Repository;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 产品标签值
    /// </summary>
    /// 
    [Table("view_Store_Product_TagItem")]
    public class ProductTagItemEntity 
    { 
        #region 实体成员
        /// <summary>
        /// 标签值id
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TagItemId")]
        public string TagItemId { get; set; }
        /// <summary>
        /// 所属标签
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TagId")]
        public string TagId { get; set; }
        /// <summary>
        /// 标签值名称
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TagItemName")]
        public string TagItemName { get; set; }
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
            // A fresh GUID in its 36-character default text form becomes TagItemId. TagId is not
            // touched, so the caller sets which tag the value belongs to.
            this.TagItemId = Guid.NewGuid().ToString();
            // SortCode starts at 99 instead of null.
            this.SortCode = 99;
        }
        /// <summary>
        /// 编辑
        /// </summary>
        public void Modify(string keyValue)
        {
            // Overwrites TagItemId with keyValue, including a key that Create set earlier.
            this.TagItemId = keyValue;
        }
        #endregion
    }
}
