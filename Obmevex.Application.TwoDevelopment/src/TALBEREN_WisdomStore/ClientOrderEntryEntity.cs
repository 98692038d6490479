using System;
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：订单明细表
    /// </summary>
    [Table("Store_ClientOrderEntry")]
    public class ClientOrderEntryEntity 
    {
        #region 实体成员
        /// <summary>
        /// OrderEntryId
        /// </summary>
        [Column("ORDERENTRYID")]
        public string OrderEntryId { get; set; }
        /// <summary>
        /// 订单ID
        /// </summary>
        [Column("ORDERID")]
        public string OrderId { get; set; }
        /// <summary>
        /// 条形码
        /// </summary>
        [Column("BARCODE")]
        public string Barcode { get; set; }
        /// <summary>
        /// 内部编码
        /// </summary>
        [Column("INNERNUMBER")]
        public string InnerNumber { get; set; }
        /// <summary>
        /// 商品类型
        /// </summary>
        [Column("GOODSTYPE")]
        public int? GoodsType { get; set; }
        /// <summary>
        /// SCM编码
        /// </summary>
        [Column("SCMENCODE")]
        public string ScmEnCode { get; set; }
        /// <summary>
        /// 库位编码
        /// </summary>
        [Column("STOCKSHELF")]
        public string StockShelf { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        [Column("TITLE")]
        public string Title { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        [Column("PARAMETERS")]
        public string Parameters { get; set; }
        /// <summary>
        /// 图片
        /// </summary>
        [Column("GOODSIMG")]
        public string GoodsImg { get; set; }
        /// <summary>
        /// 款号
        /// </summary>
        [Column("GOODSNO")]
        public string GoodsNo { get; set; }
        /// <summary>
        /// 款标识
        /// </summary>
        [Column("GOODSID")]
        public string GoodsId { get; set; }
        /// <summary>
        /// 是否是量饰作品
        /// </summary>
        [Column("CUSTOMIZEMARK")]
        public int? CustomizeMark { get; set; }
        /// <summary>
        /// 商品款式内容Json
        /// </summary>
        [Column("GOODSJSON")]
        public string GoodsJson { get; set; }
        /// <summary>
        /// 商品库存Json
        /// </summary>
        [Column("STOCKJSON")]
        public string StockJson { get; set; }
        /// <summary>
        /// 出库系列扩展内容Json
        /// </summary>
        [Column("STOCKEXPANSIONJSON")]
        public string StockExpansionJson { get; set; }
        /// <summary>
        /// 量饰作品Json
        /// </summary>
        [Column("CUSTOMIZEJSON")]
        public string CustomizeJson { get; set; }
        /// <summary>
        /// 电商商品SKUId
        /// </summary>
        [Column("ESHOPSKUID")]
        public string EShopSkuId { get; set; }
        /// <summary>
        /// 金种标识
        /// </summary>
        [Column("GOLDTYPEID")]
        public string GoldTypeId { get; set; }
        /// <summary>
        /// 计价金价白价
        /// </summary>
        [Column("GOLDPRICE")]
        public decimal? GoldPrice { get; set; }
        /// <summary>
        /// 重算金价（使用白价）
        /// </summary>
        [Column("RECALCULATEGOLDPRICE")]
        public decimal? RecalculateGoldPrice { get; set; }
        /// <summary>
        /// 金重
        /// </summary>
        [Column("GOLDWEIGHT")]
        public decimal? GoldWeight { get; set; }
        /// <summary>
        /// 主石
        /// </summary>
        [Column("DETECTIONGOLDID")]
        public string DetectionGoldId { get; set; }
        /// <summary>
        /// 主石名称
        /// </summary>
        [Column("DETECTIONGOLDNAME")]
        public string DetectionGoldName { get; set; }
        /// <summary>
        /// 主石重
        /// </summary>
        [Column("DETECTIONGOLDWEIGHT")]
        public decimal? DetectionGoldWeight { get; set; }
        /// <summary>
        /// 工费
        /// </summary>
        [Column("FEE")]
        public decimal? Fee { get; set; }
        /// <summary>
        /// 工费类型
        /// </summary>
        [Column("FEETYPE")]
        public int? FeeType { get; set; }
        /// <summary>
        /// 加工费
        /// </summary>
        [Column("ADDFEE")]
        public decimal? AddFee { get; set; }
        /// <summary>
        /// 加工费类型
        /// </summary>
        [Column("ADDFEETYPE")]
        public int? AddFeeType { get; set; }
        /// <summary>
        /// 购买数量
        /// </summary>
        [Column("QUANTITY")]
        public int? Quantity { get; set; }
        /// <summary>
        /// 配件费用
        /// </summary>
        [Column("ACCESSORYFEEPRICE")]
        public decimal? AccessoryFeePrice { get; set; }
        /// <summary>
        /// 其他价格名称
        /// </summary>
        [Column("OTHERPRICEASNAME")]
        public string OtherPriceAsName { get; set; }
        /// <summary>
        /// 其他价格
        /// </summary>
        [Column("OTHERFEEPRICE")]
        public decimal? OtherFeePrice { get; set; }
        /// <summary>
        /// 镶嵌费
        /// </summary>
        [Column("RATEPRICE")]
        public decimal? RatePrice { get; set; }
        /// <summary>
        /// 其他工费
        /// </summary>
        [Column("WORKFEE")]
        public decimal? WorkFee { get; set; }
        /// <summary>
        /// 商品售价
        /// </summary>
        [Column("GOODSPRICE")]
        public decimal? GoodsPrice { get; set; }
        /// <summary>
        /// 会员折扣价
        /// </summary>
        [Column("DISCOUNTEDPRICE")]
        public decimal? DiscountedPrice { get; set; }
        /// <summary>
        /// 证书费
        /// </summary>
        [Column("CERTIFICATEPRICE")]
        public decimal? CertificatePrice { get; set; }
        /// <summary>
        /// 进货价(成本)
        /// </summary>
        [Column("COSTPRICE")]
        public decimal? CostPrice { get; set; }
        /// <summary>
        /// 销售价
        /// </summary>
        [Column("SELLPRICE")]
        public decimal? SellPrice { get; set; }
        /// <summary>
        /// 订单售价(交易价)
        /// </summary>
        [Column("TRADEPRICE")]
        public decimal? TradePrice { get; set; }
        /// <summary>
        /// 客户销售品类
        /// </summary>
        [Column("CUSTOMERSELLCATEGORY")]
        public string CustomerSellCategory { get; set; }
        /// <summary>
        /// 客户进货工费
        /// </summary>
        [Column("CUSTOMERFEE")]
        public decimal? CustomerFee { get; set; }
        /// <summary>
        /// 客户进货工费类型
        /// </summary>
        [Column("CUSTOMERFEETYPE")]
        public int? CustomerFeeType { get; set; }
        /// <summary>
        /// 客户销售加工费
        /// </summary>
        [Column("CUSTOMERADDFEE")]
        public decimal? CustomerAddFee { get; set; }
        /// <summary>
        /// 客户销售加工费类型
        /// </summary>
        [Column("CUSTOMERADDFEETYPE")]
        public int? CustomerAddFeeType { get; set; }
        /// <summary>
        /// 客户销售价格
        /// </summary>
        [Column("CUSTOMERSELLPRICE")]
        public decimal? CustomerSellPrice { get; set; }
        /// <summary>
        /// 预订交货标识
        /// </summary>
        [Column("PREORDERDELIVERYMARK")]
        public int? PreOrderDeliveryMark { get; set; }
        /// <summary>
        /// 预订价格
        /// </summary>
        [Column("PREORDERPRICE")]
        public decimal? PreOrderPrice { get; set; }
        /// <summary>
        /// 订单尺寸
        /// </summary>
        [Column("PREORDERSIZE")]
        public string PreOrderSize { get; set; }
        /// <summary>
        /// 订单尺寸单位
        /// </summary>
        [Column("PREORDERSIZEUNIT")]
        public string PreOrderSizeUnit { get; set; }
        /// <summary>
        /// 面宽
        /// </summary>
        [Column("PREFACEWIDTH")]
        public string PreFaceWidth { get; set; }
        /// <summary>
        /// 预订款克重
        /// </summary>
        [Column("PREORDERGOLDWEIGHT")]
        public decimal? PreOrderGoldWeight { get; set; }
        /// <summary>
        /// 起始克重
        /// </summary>
        [Column("PREORDERGOLDWEIGHTSTART")]
        public decimal? PreOrderGoldWeightStart { get; set; }
        /// <summary>
        /// 终止克重
        /// </summary>
        [Column("PREORDERGOLDWEIGHTEND")]
        public decimal? PreOrderGoldWeightEnd { get; set; }
        /// <summary>
        /// 订单工厂款号
        /// </summary>
        [Column("PREORDERFACTORYGOODSNO")]
        public string PreOrderFactoryGoodsNo { get; set; }
        /// <summary>
        /// 预订天数
        /// </summary>
        [Column("PREORDERDAYS")]
        public int? PreOrderDays { get; set; }
        /// <summary>
        /// 已出
        /// </summary>
        [Column("SENDOUTMARK")]
        public int? SendOutMark { get; set; }
        /// <summary>
        /// 证书已出
        /// </summary>
        [Column("CERTIFICATEOUTMARK")]
        public int? CertificateOutMark { get; set; }
        /// <summary>
        /// 营销活动标识
        /// </summary>
        [Column("ACTIVITYID")]
        public string ActivityId { get; set; }
        /// <summary>
        /// 营销活动名称
        /// </summary>
        [Column("ACTIVITYTITLE")]
        public string ActivityTitle { get; set; }
        /// <summary>
        /// 配货标识
        /// </summary>
        [Column("DISTRIBUTIONMARK")]
        public int? DistributionMark { get; set; }
        /// <summary>
        /// 退货标识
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
        /// <summary>
        /// 金价重算时间
        /// </summary>
        [Column("RECALCULATETIME")]
        public DateTime? RecalculateTime { get; set; }
        /// <summary>
        /// 金价重算用户ID
        /// </summary>
        [Column("RECALCULATEUSERID")]
        public string RecalculateUserId { get; set; }
        /// <summary>
        /// 金价重算用户
        /// </summary>
        [Column("RECALCULATEUSERNAME")]
        public string RecalculateUserName { get; set; }
        #endregion
        #region 扩展操作
        /// <summary>
        /// 保存前赋值
        /// </summary>
        public void Create()
        {
            // A fresh GUID is used as the key, so Create must only run for new rows; calling it on
            // an existing entity would give it a new identity.
            this.OrderEntryId = Guid.NewGuid().ToString();
            // New rows start as enabled and not deleted. GetOrderEntryForOrderId keeps rows whose
            // DeleteMark is 0 or null, so these defaults keep a new row visible there.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // Every new row gets the same sort code, 99, so rows created through here do not
            // differ in order by this field.
            this.SortCode = 99;
        }
        /// <summary>
        /// 编辑实体前赋值
        /// </summary>
        /// <param name="keyValue">主键值</param>
        public void Modify(string keyValue)
        {
            // The key comes from the caller, and the entity's own OrderEntryId is overwritten with
            // it before the update.
            this.OrderEntryId = keyValue;
            // This is local server time taken from DateTime.Now, not UTC.
            this.ModifyDate = DateTime.Now;
            // This needs a logged-in user context, and the code reads fields from the result
            // without a null check. Create records no user at all, only Modify does.
            var user = LoginUserInfo.Get();
            this.ModifyUserId = user.userId;
            this.ModifyUserName = user.realName;
        }
        #endregion

    }
}
