/*
 * Maps a row of view_Store_Product_GoldType to GoldTypeId, GoldTypeName and a nullable SortCode.
 * Create prepares a new object and Modify sets the key of an existing one.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Obmevex.DataBase.Repository;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 产品金种类型
    /// </summary>
    /// 
    [Table("view_Store_Product_GoldType")]
    public class ProductGoldTypeEntity 
    { 
        #region 实体成员
        /// <summary>
        /// 金值class
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("GoldTypeId")]
        public string GoldTypeId { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("GoldTypeName")]
        public string GoldTypeName { get; set; }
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
            // A fresh GUID in the default 36-character "D" text form becomes the key, so two calls
            // never share a GoldTypeId.
            this.GoldTypeId = Guid.NewGuid().ToString();
            // A new gold type starts at SortCode 99 instead of null until a caller changes it.
            this.SortCode = 99;
        }
        /// <summary>
        /// 编辑
        /// </summary>
        public void Modify(string keyValue)
        {
            // keyValue replaces whatever GoldTypeId held, including a key set earlier by Create.
            this.GoldTypeId = keyValue;
        }
        #endregion
    }
}
