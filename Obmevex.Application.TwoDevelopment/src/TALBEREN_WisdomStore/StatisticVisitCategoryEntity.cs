using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：访 客 跟 进 产 品 统 计 实 体 类
    /// </summary>
    [Table("Store_StatisticVisitCategory")]
    public class StatisticVisitCategoryEntity
    {
        #region  实 体 成 员
        /// <summary>
        /// 访 客 跟 进 大 类 统 计 表 ID
        /// </summary>
        [Column("STATISTICVISITCATEGORYID")]
        public string StatisticVisitCategoryId { get; set; }
        /// <summary>
        /// 客 户 ID 
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 产 品 大 类ID
        /// </summary>
        [Column("CATEGORYID")]
        public string CategoryId { get; set; }
        /// <summary>
        /// 金 厂 金 料 类型（产 品 金 料 ）
        /// </summary>
        [Column("GOLDTYPEID")]
        public string GoldTypeId { get; set; }
        /// <summary>
        /// 分 类（产 品 类型 ）
        /// </summary>
        [Column("CLASSIFICATIONID")]
        public string ClassificationId { get; set; }
        /// <summary>
        /// 产 品 大 类名称
        /// </summary>
        [Column("CATEGORYNAME")]
        public string CategoryName { get; set; }
        /// <summary>
        /// 印 章 工 艺 
        /// </summary>
        [Column("CRAFTNAME")]
        public string CraftName { get; set; }
        /// <summary>
        /// 统 计 日 期 
        /// </summary>
        [Column("STATISTICALDATE")]
        public DateTime? StatisticalDate { get; set; }
        /// <summary>
        /// 数 量
        /// </summary>
        [Column("QUANTITY")]
        public string Quantity { get; set; }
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
            // Every insert gets a new GUID string as its key, 36 characters with hyphens.
            this.StatisticVisitCategoryId=Guid.NewGuid().ToString();
            // Local server time, stamped only on insert.
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// 编 辑 调 用 
        /// </summary>
        public void Modify(string keyValue)
        {
            // Sets only the key. Unlike the clerk statistic entities, this one has no
            // CustomerClerkId.
            this.StatisticVisitCategoryId = keyValue;
        }
        #endregion

    }
}
