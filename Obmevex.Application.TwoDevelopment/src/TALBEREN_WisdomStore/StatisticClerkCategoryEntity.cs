using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：导 购 产 品 统 计 实 体 类
    /// </summary>
    [Table("Store_StatisticClerkCategory")]
    public class StatisticClerkCategoryEntity
    {
        #region  实 体 成 员
        /// <summary>
        /// 导 购 产 品 大 类 统 计 表 ID
        /// </summary>
        [Column("STATISTICCLERKCATEGORYID")]
        public string StatisticClerkCategoryId { get; set; }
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
            // A new GUID string per insert, for example "3f2b…-…" in 36 characters, so ids from
            // different callers never need coordinating.
            this.StatisticClerkCategoryId=Guid.NewGuid().ToString();
            // Local server time, not UTC. It is set only on create, and Modify leaves it as it
            // was.
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// 编 辑 调 用 
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the id is set here. No modify time exists on this entity, and CreateDate keeps
            // whatever value the caller supplied.
            this.StatisticClerkCategoryId = keyValue;
        }
        #endregion

    }
}
