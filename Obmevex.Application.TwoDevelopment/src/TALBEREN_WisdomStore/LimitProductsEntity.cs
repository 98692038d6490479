using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;
using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// One product in a limited-time sale, linked to its sale through SpecialMainId; prices are
    /// stored as integers.
    /// </summary>
    [Table("Store_LimitProducts")]
    public   class LimitProductsEntity
    {
	    #region 实体成员

        /// <summary>
		/// 特卖商品表主键
		/// </summary>
		[Column("LIMITPRODUCTID")]
		public string LimitProductId { get; set; }
		/// <summary>
		/// 特卖活动表主键
		/// </summary>
		[Column("SPECIALMAINID")]
		public string SpecialMainId { get; set; }
		/// <summary>
		/// 销售类型
		/// </summary>
		[Column("DATACATEGORY")]
		public int? DataCategory { get; set; }
		/// <summary>
		/// 销售主键
		/// </summary>
		[Column("DATAID")]
		public string DataId { get; set; }
		/// <summary>
		/// 优惠方式(0:一口价 1:折扣价，2:降价)
		/// </summary>
		[Column("DISCOUNTTYPE")]
		public int? DiscountType { get; set; }
        /// <summary>
        /// 市场价
        /// </summary>
        [Column("MARKETPRICE")]
        public int? MarketPrice { get; set; }
        /// <summary>
        /// 优惠价
        /// </summary>
        [Column("PRICEVALUE")]
		public int? PriceValue { get; set; }
		/// <summary>
		/// 数据有效标志
		/// </summary>
		[Column("ENABLEDMARK")]
		public int? EnabledMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
		public DateTime? CreateDate { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
        /// 写入数据前处理
        /// </summary>
        public void Create()
        {
            // Insert defaults: a fresh GUID key, the local time, enabled, and SortCode 99; any
            // value the caller set is overwritten.
            this.LimitProductId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
            this.SortCode = 99;
        }

        /// <summary>
        /// 修改数据前处理
        /// </summary>
        /// <param name="keyValue"></param>
        public void Modify(string keyValue)
        {
            // Only the key is set; all other fields are written as given, nulls included.
            this.LimitProductId = keyValue;
        }
        #endregion
	}
}
