using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2024-11-06 11:36
    /// 描 述：购物车库存明细
    /// </summary>
    [Table("Client_CartStock_Shop")]
    public class CartStockEntity
    {
        #region Model
        /// <summary>
        /// 主键
        /// </summary>
        [Column("CARTSTOCKID")]
        public string CartStockId { get; set; }
        /// <summary>
        /// 购物车ID
        /// </summary>
        [Column("CARTID")]
        public string CartId { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        [Column("GOODSID")]
        public string GoodsId { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        [Column("GOODSNO")]
        public string GoodsNo { get; set; }
        /// <summary>
        /// 条形码-（非条形码的上传商品编码不允许重复
        ///）
        /// </summary>
        [Column("BARCODE")]
        public string Barcode { get; set; }
        /// <summary>
        /// 金重
        /// </summary>
        [Column("GOLDWEIGHT")]
        public decimal? GoldWeight { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        #endregion


        #region 扩展操作
        /// <summary>
        /// 创建
        /// </summary>
        public void Create()
        {
            // Create always replaces any existing key with a new GUID.
            this.CartStockId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// 修改
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key is set on modify, because this entity has no modify-audit fields.
            this.CartStockId =  keyValue;
        }
        #endregion
    }
}
