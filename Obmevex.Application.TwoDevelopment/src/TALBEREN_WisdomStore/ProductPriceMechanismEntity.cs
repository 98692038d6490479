/*
 * Maps a row of view_Store_Product_PriceMechanism to PriceMechanismId, PriceMechanismName and a
 * nullable SortCode. Create sets up the key and sort position of a new object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Obmevex.DataBase.Repository;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 产品价格机制
    /// </summary>
    /// 
    [Table("view_Store_Product_PriceMechanism")]
    public class ProductPriceMechanismEntity 
    { 
        #region 实体成员
        /// <summary>
        /// 价格机制id
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("PriceMechanismId")]
        public string PriceMechanismId { get; set; }
        /// <summary>
        /// 价格机制名称
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("PriceMechanismName")]
        public string PriceMechanismName { get; set; }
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
            // The key is a new GUID in its default 36-character text form, so each created price
            // mechanism gets a distinct PriceMechanismId.
            this.PriceMechanismId = Guid.NewGuid().ToString();
            // SortCode starts at 99 rather than null; a caller sets another value after Create if
            // needed.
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
