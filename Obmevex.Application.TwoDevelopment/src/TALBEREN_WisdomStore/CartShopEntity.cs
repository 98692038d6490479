using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2024-11-06 11:36
    /// 描 述：购物车
    /// </summary>
    [Table("Client_Cart_Shop")]
    public class CartShopEntity
    {
        #region Model
        /// <summary>
        /// 购物车ID
        /// </summary>
        [Column("CARTID")]
        public string CartId { get; set; }
        /// <summary>
        /// 客户Id
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 业务员ID
        /// </summary>
        [Column("CUSTOMEREMPLOYEEID")]
        public string CustomerEmployeeId { get; set; }
        /// <summary>
        /// 启用标志
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 唯一码
        /// </summary>
        [Column("UNIQUEID")]
        public string UniqueId { get; set; }
        /// <summary>
        /// 条形码
        /// </summary>
        [Column("BARCODE")]
        public string Barcode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        [Column("TITLE")]
        public string Title { get; set; }
        /// <summary>
        /// 商品参数
        /// </summary>
        [Column("PARAMETERS")]
        public string Parameters { get; set; }
        /// <summary>
        /// 商品图片
        /// </summary>
        [Column("GOODSIMG")]
        public string GoodsImg { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        [Column("GOODSNO")]
        public string GoodsNo { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        [Column("GOODSID")]
        public string GoodsId { get; set; }
        /// <summary>
        /// 定价机制ID
        /// </summary>
        [Column("PRICEMECHANISMID")]
        public string PriceMechanismId { get; set; }
        /// <summary>
        /// 是否为定制商品（0-否，1-是）
        /// </summary>
        [Column("CUSTOMIZEMARK")]
        public int? CustomizeMark { get; set; }
        /// <summary>
        /// 商品Json
        /// </summary>
        [Column("GOODSJSON")]
        public string GoodsJson { get; set; }
        /// <summary>
        /// 库存Json
        /// </summary>
        [Column("STOCKJSON")]
        public string StockJson { get; set; }
        /// <summary>
        /// 定制Json
        /// </summary>
        [Column("CUSTOMIZEJSON")]
        public string CustomizeJson { get; set; }
        /// <summary>
        /// 金重
        /// </summary>
        [Column("GOLDWEIGHT")]
        public decimal? GoldWeight { get; set; }
        /// <summary>
        /// 金价
        /// </summary>
        [Column("GOLDPRICE")]
        public decimal? GoldPrice { get; set; }

        /// <summary>
        /// PLUS金价
        /// </summary>
        [Column("PLUSGOLDPRICE")]
        public decimal? PLUSGoldPrice { get; set; }
        /// <summary>
        /// 加价名称
        /// </summary>
        [Column("ADDFEENAME")]
        public string AddFeeName { get; set; }
        /// <summary>
        /// PLUS费用
        /// </summary>
        [Column("FEE")]
        public decimal? Fee { get; set; }
        /// <summary>
        /// 实际加价
        /// </summary>
        [Column("ADDFEE")]
        public decimal? AddFee { get; set; }
        /// <summary>
        /// 购买数量
        /// </summary>
        [Column("QUANTITY")]
        public int? Quantity { get; set; }
        /// <summary>
        /// 折后单价
        /// </summary>
        [Column("DISCOUNTEDPRICE")]
        public decimal? DiscountedPrice { get; set; }
        /// <summary>
        /// 成本价格
        /// </summary>
        [Column("COSTPRICE")]
        public decimal? CostPrice { get; set; }
        /// <summary>
        /// 售卖价格
        /// </summary>
        [Column("SELLPRICE")]
        public decimal? SellPrice { get; set; }
        /// <summary>
        /// 錯誤碼
        /// </summary>
        [Column("ERRORCODE")]
        public int? ErrorCode { get; set; }
        /// <summary>
        /// 錯誤訊息
        /// </summary>
        [Column("ERRORMSG")]
        public string ErrorMsg { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion


        #region 扩展操作
        /// <summary>
        /// 创建
        /// </summary>
        public void Create()
        {
            // Create always issues a fresh GUID key, so any CartId already set on the entity is
            // overwritten.
            this.CartId = Guid.NewGuid().ToString();
            // The timestamp uses server local time (DateTime.Now), not UTC.
            this.CreateDate = DateTime.Now;
            // New cart rows always start enabled.
            this.EnabledMark = 1;
        }
        /// <summary>
        /// 修改
        /// </summary>
        public void Modify(string keyValue)
        {
            // Modify only sets the key and the modify date and never touches the create fields, so
            // what the update writes to them depends on the values the caller supplies.
            this.CartId =  keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
