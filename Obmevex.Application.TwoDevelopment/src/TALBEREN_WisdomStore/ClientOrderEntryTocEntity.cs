using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// One order line of a consumer order; each property maps to the database column named in its
    /// Column attribute.
    /// </summary>
    [Table("Store_ClientOrderEntryToc")]
    public class ClientOrderEntryTocEntity
    {
        /// <summary>
        /// 订单明细表Id
        /// </summary>
        [Column("ORDERENTRYID")]
        public string OrderEntryId { get; set; }
        /// <summary>
        /// 订单表Id
        /// </summary>
        [Column("ORDERID")]
        public string OrderId { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        [Column("BARCODE")]
        public string Barcode { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        [Column("TITLE")]
        public string Title { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        [Column("PARAMETERS")]
        public string Parameters { get; set; }
        /// <summary>
        /// 商品图片
        /// </summary>
        [Column("GOODSIMG")]
        public string GoodsImg { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        [Column("GOODSNO")]
        public string GoodsNo { get; set; }
        /// <summary>
        /// 商品Id
        /// </summary>
        [Column("GOODSID")]
        public string GoodsId { get; set; }
        /// <summary>
        /// 款式Id
        /// </summary>
        [Column("CUSTOMIZEMARK")]
        public int? CustomizeMark { get; set; }
        /// <summary>
        /// 商品标准类型
        /// </summary>
        [Column("GOODSJSON")]
        public string GoodsJson { get; set; }
        /// <summary>
        /// 库存类型
        /// </summary>
        [Column("STOCKJSON")]
        public string StockJson { get; set; }
        /// <summary>
        /// 款型类型
        /// </summary>
        [Column("CUSTOMIZEJSON")]
        public string CustomizeJson { get; set; }
        /// <summary>
        /// 成色ID
        /// </summary>
        [Column("GOLDTYPEID")]
        public string GoldTypeId { get; set; }
        /// <summary>
        /// 成色重量
        /// </summary>
        [Column("GOLDWEIGHT")]
        public decimal? GoldWeight { get; set; }
        /// <summary>
        /// 门店金价
        /// </summary>
        [Column("SHOPGOLDPRICE")]
        public decimal? ShopGoldPrice { get; set; }
        /// <summary>
        /// 附加费名称
        /// </summary>
        [Column("ADDFEENAME")]
        public string AddFeeName { get; set; }
        /// <summary>
        /// 附加费
        /// </summary>
        [Column("FEE")]
        public decimal? Fee { get; set; }
        /// <summary>
        /// 另收费用
        /// </summary>
        [Column("ADDFEE")]
        public decimal? AddFee { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        [Column("QUANTITY")]
        public int? Quantity { get; set; }
        /// <summary>
        /// 配件金额
        /// </summary>
        [Column("ACCESSORYFEEPRICE")]
        public decimal? AccessoryFeePrice { get; set; }
        /// <summary>
        /// 其他金额
        /// </summary>
        [Column("OTHERFEEPRICE")]
        public decimal? OtherFeePrice { get; set; }
        /// <summary>
        /// 工费
        /// </summary>
        [Column("WORKFEE")]
        public decimal? WorkFee { get; set; }
        /// <summary>
        /// 商品总价
        /// </summary>
        [Column("GOODSPRICE")]
        public decimal? GoodsPrice { get; set; }
        /// <summary>
        /// 证书费
        /// </summary>
        [Column("CERTIFICATEPRICE")]
        public decimal? CertificatePrice { get; set; }
        /// <summary>
        /// 优惠
        /// </summary>
        [Column("DISCOUNTEDPRICE")]
        public decimal? DiscountedPrice { get; set; }
        /// <summary>
        /// 成本价
        /// </summary>
        [Column("COSTPRICE")]
        public decimal? CostPrice { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        [Column("SELLPRICE")]
        public decimal? SellPrice { get; set; }
        /// <summary>
        /// 配送标识
        /// </summary>
        [Column("DISTRIBUTIONMARK")]
        public int? DistributionMark { get; set; }
        /// <summary>
        /// 可退标识
        /// </summary>
        [Column("RETURNMARK")]
        public int? ReturnMark { get; set; }
        /// <summary>
        /// 有效标志
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 删除标志
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 修改时间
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
        #region 扩展操作
        /// <summary>
        /// 新建调用
        /// </summary>
        public void Create()
        {
            // A fresh Guid string is the primary key, so a new line never reuses an existing id.
            this.OrderEntryId = Guid.NewGuid().ToString();
            // New lines start active (EnabledMark 1) and not deleted (DeleteMark 0); the queries
            // in the service filter on both flags.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // Default sort position for new lines.
            this.SortCode = 99; 
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // Modify keeps the caller's key as the id so the update targets that existing row.
            this.OrderEntryId = keyValue;
            // Stamps the local server time of the change.
            this.ModifyDate = DateTime.Now;
            // Reads the logged-in user; the modifier id and name come from that session.
            var userInfo = Util.LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
