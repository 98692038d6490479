using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Product row mapped to database columns by the Column attributes. Nullable numbers stay null
    /// when the column has no value.
    /// </summary>
    [Table("Store_ProductMain")]
    public class ProductMainEntity
    {
        /// <summary>
        /// 产品ID
        /// </summary>
        [Column("ProductId")]
        public string ProductId { get; set; }
        /// <summary>
        /// 产品编码
        /// </summary>
        [Column("GoodsNo")]
        public string GoodsNo { get; set; }
        /// <summary>
        /// 封面图片
        /// </summary>
        [Column("CoverPicture")]
        public string CoverPicture { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CreateDate")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 顶级（推荐）
        /// </summary>
        [Column("TopMark")]
        public int? TopMark { get; set; }
        /// <summary>
        /// 新款
        /// </summary>
        [Column("NewMark")]
        public int? NewMark { get; set; }
        /// <summary>
        /// 精选
        /// </summary>
        [Column("FineMark")]
        public int? FineMark { get; set; }
        /// <summary>
        /// 最小金重
        /// </summary>
        [Column("MinGoldWeight")]
        public decimal? MinGoldWeight { get; set; }
        /// <summary>
        /// 最大金重
        /// </summary>
        [Column("MaxGoldWeight")]
        public decimal? MaxGoldWeight { get; set; }
        /// <summary>
        /// 摘要
        /// </summary>
        [Column("ZhaiYao")]
        public string ZhaiYao { get; set; }
        /// <summary>
        /// 金类别
        /// </summary>
        [Column("GoldTypeId")]
        public string GoldTypeId { get; set; }
        /// <summary>
        /// 计价方式
        /// </summary>
        [Column("PriceMechanismId")]
        public string PriceMechanismId { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        [Column("SortCode")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 特价标识 @special_mark_iphone@
        /// </summary>
        [Column("SpecialMark")]
        public int? SpecialMark { get; set; }
        /// <summary>
        /// 已经售出的量
        /// </summary>
        [Column("OrderCount")]
        public int? OrderCount { get; set; }
        /// <summary>
        /// SCM产品编码
        /// </summary>
        [Column("ScmEnCode")]
        public string ScmEnCode { get; set; }
        /// <summary>
        /// 配件工费（每克/元）
        /// </summary>
        [Column("AccessoryFeePrice")]
        public decimal? AccessoryFeePrice { get; set; }
        /// <summary>
        /// 其他工费（件/元）
        /// </summary>
        [Column("OtherFeePrice")]
        public decimal? OtherFeePrice { get; set; }
        /// <summary>
        /// 特价款价格 @special_price_iphone@
        /// </summary>
        [Column("SpecialPrice")]
        public decimal? SpecialPrice { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        [Column("Title")]
        public string Title { get; set; }
        /// <summary>
        /// 销售工费每克加价
        /// </summary>
        [Column("SaleFeePriceUnit")]
        public decimal? SaleFeePriceUnit { get; set; }
        /// <summary>
        /// 销售其他工费加价
        /// </summary>
        [Column("SaleOtherFeePriceUnit")]
        public decimal? SaleOtherFeePriceUnit { get; set; }
        /// <summary>
        /// 可售库存（无获取时为空）
        /// </summary>
        [Column("StockQuantity")]
        public int? StockQuantity { get; set; }
        /// <summary>
        /// 产品原始编码
        /// </summary>
        [Column("ProductIntId")]
        public string ProductIntId { get; set; }
        /// <summary>
        /// 主石标识（有无）
        /// </summary>
        [Column("MainStoneMark")]
        public string MainStoneMark { get; set; }
        /// <summary>
        /// 库存显示模式
        /// </summary>
        [Column("StockShowModel")]
        public string StockShowModel { get; set; }
        /// <summary>
        /// 计价方式
        /// </summary>
        [Column("PriceMechanismName")]
        public string PriceMechanismName { get; set; }
        /// <summary>
        /// 金价系数
        /// </summary>
        [Column("ProductPriceCategory")]
        public string ProductPriceCategory { get; set; }
        /// <summary>
        /// 销售商品其他工费（件/元）
        /// </summary>
        [Column("SaleOtherFeePrice")]
        public decimal? SaleOtherFeePrice { get; set; }
        /// <summary>
        /// 销售商品工费（每克/元）
        /// </summary>
        [Column("SaleFeePrice")]
        public decimal? SaleFeePrice { get; set; }
        /// <summary>
        /// 销售价
        /// </summary>
        [Column("SellPrice")]
        public decimal? SellPrice { get; set; }
        /// <summary>
        /// 市场价
        /// </summary>
        [Column("MarketPrice")]
        public string MarketPrice { get; set; }
        /// <summary>
        /// 视频URL
        /// </summary>
        [Column("VideoUrl")]
        public string VideoUrl { get; set; }
        /// <summary>
        /// （销售工费）每克加价|（其他工费）动态值|（其他工费）加价金额（1;2）1-整件加减价2-每克加减价|（选填）需要去倍增价格开关（1;0）1-开 0-关
        /// </summary>
        [Column("SaleFeeSort")]
        public string SaleFeeSort { get; set; }
        /// <summary>
        /// Tag text for the product, stored as a single string column.
        /// </summary>
        [Column("TagsStr")]
        public string TagsStr { get; set; }
        /// <summary>
        /// Category key. Its Column mapping is kept separate from CategoryItemId below.
        /// </summary>
        [Column("CategoryId")]
        public string CategoryId { get; set; }
        /// <summary>
        /// 采购类型
        /// </summary>
        [Column("BUYCATEGORYID")]
        public string BuyCategoryId { get; set; }
        /// <summary>
        /// 分类ID
        /// </summary>
        [Column("CategoryItemId")]
        [NotMapped]
        public string CategoryItemId { get; set; }
        /// <summary>
        /// Prepares a new record: a fresh GUID key, the local server time, and a default sort code
        /// of 99.
        /// </summary>
        public void Create()
        {
            this.ProductId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // userInfo is fetched here but never assigned to any field, so no creator is recorded
            // on the record.
            UserInfo userInfo = LoginUserInfo.Get();
            this.SortCode = 99;
        }
        /// <summary>
        /// Only the key is set; every other field must already hold the values to be saved.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.ProductId = keyValue;
        }
    }
}
