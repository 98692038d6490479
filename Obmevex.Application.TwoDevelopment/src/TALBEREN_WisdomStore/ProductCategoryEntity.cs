/*
 * Maps one row of view_Store_Product_Category to CategoryId, CategoryName and a nullable SortCode.
 * Create gives a new object its starting key and sort position.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Obmevex.DataBase.Repository;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 产品分类
    /// </summary>
    /// 
    [Table("view_Store_Product_Category")]
    public class ProductCategoryEntity 
    { 
        #region 实体成员
        /// <summary>
        /// 分类id
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CategoryId")]
        public string CategoryId { get; set; }
        /// <summary>
        /// 分类名称
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CategoryName")]
        public string CategoryName { get; set; }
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
            // Guid.ToString() uses the default "D" format: 32 hex digits and four hyphens, 36
            // characters in all. Each created category therefore gets a fresh key without a
            // database round trip.
            this.CategoryId = Guid.NewGuid().ToString();
            // A new category starts at SortCode 99 instead of null; a caller who wants another
            // position sets it after calling Create.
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
