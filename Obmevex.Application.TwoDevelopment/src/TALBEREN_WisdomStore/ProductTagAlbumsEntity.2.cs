/*
 * Maps a row of view_Store_Product_TagAlbums, which carries ids and names for a product, a tag and
 * a tag value, plus a nullable SortCode. Create gives a new object its key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Rows come from view_Store_Product_TagAlbums. ProductTagAlbumsService selects only
    /// TagAlbumsId, ProductId, TagItemId and TagItemName, so ProductName, TagId, TagName and
    /// SortCode stay null on the objects it returns.
    /// </summary>
    [Table("view_Store_Product_TagAlbums")]
    public class ProductTagAlbumsEntity
    {
        #region 实体成员
        /// <summary>
        /// 相册id
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TagAlbumsId")]
        public string TagAlbumsId { get; set; }
        /// <summary>
        /// 产品id
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ProductId")]
        public string ProductId { get; set; }

        /// <summary>
        /// 产品
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ProductName")]
        public string ProductName { get; set; }
        /// <summary>
        /// 标签值id
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TagItemId")]
        public string TagItemId { get; set; }
        /// <summary>
        /// 标签值名称
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TagItemName")]
        public string TagItemName { get; set; }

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
        /// <summary>
        /// Sets only the key; unlike the other entities' Create methods, SortCode is left null
        /// here.
        /// </summary>
        public void Create()
        {
            // A new GUID in its default 36-character text form, distinct for each call.
            this.TagAlbumsId = Guid.NewGuid().ToString();
        }
        public void Modify(string keyValue)
        {
        }
    }
}
