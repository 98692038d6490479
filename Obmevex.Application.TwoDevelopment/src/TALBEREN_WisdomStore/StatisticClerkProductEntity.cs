using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：导 购 单 品 统 计 实 体 类
    /// </summary>
    [Table("Store_StatisticClerkProduct")]
    public class StatisticClerkProductEntity
    {
        #region  实 体 成 员
        /// <summary>
        /// 单 品 统 计 ID
        /// </summary>
        [Column("STATISTICCLERKPRODUCTID")]
        public string StatisticClerkProductId { get; set; }
        /// <summary>
        /// 客 户 ID 
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 导 购 ID 
        /// </summary>
        [Column("CUSTOMERCLERKID")]
        public string CustomerClerkId { get; set; }
        /// <summary>
        /// 产 品 ID 
        /// </summary>
        [Column("PRODUCTID")]
        public string ProductId { get; set; }
        /// <summary>
        /// 封 面 图 
        /// </summary>
        [Column("COVERPICTURE")]
        public string CoverPicture { get; set; }
        /// <summary>
        /// 款 号 
        /// </summary>
        [Column("GOODSNO")]
        public string GoodsNo { get; set; }
        /// <summary>
        /// 数 量
        /// </summary>
        [Column("QUANTITY")]
        public string Quantity { get; set; }
        /// <summary>
        /// 统 计 日 期 
        /// </summary>
        [Column("STATISTICALDATE")]
        public DateTime? StatisticalDate { get; set; }
        /// <summary>
        /// 数 据 新 增 时 间 
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        #endregion

        #region  拓 展 操 作 
        /// <summary>
        /// 新 增 调 用 
        /// </summary>
        public void Create()
        {
            // Each insert gets a fresh GUID string as its key, 36 characters with hyphens.
            this.StatisticClerkProductId=Guid.NewGuid().ToString();
            // Local time, stamped on insert only.
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// 编 辑 调 用 
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key is assigned. CreateDate stays as the caller passed it.
            this.StatisticClerkProductId = keyValue;
        }
        #endregion

    }
}
