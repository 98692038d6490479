using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：导 购 客 户 服 务 统 计 实 体 类
    /// </summary>
    [Table("Store_StatisticClerkService")]
    public class StatisticClerkServiceEntity
    {
        #region  实 体 成 员
        /// <summary>
        /// 导 购 客 户 统 计 表 ID
        /// </summary>
        [Column("STATISTICCLERKSERVICEID")]
        public string StatisticClerkServiceId { get; set; }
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
        /// 跟 进 类型 （0转 发  1 收 藏  2 浏 览 3 加 购 4 转 发 带 货  5 客 户 收 藏  6 客 户 浏 览 7 意 向 客 户   8 客 户 加 购）
        /// </summary>
        [Column("CATEGORY")]
        public int? Category { get; set; }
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
            // A fresh GUID string per insert, so no central counter is needed for keys.
            this.StatisticClerkServiceId=Guid.NewGuid().ToString();
            // Local time, set only on create.
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// 编 辑 调 用 
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key is assigned. CreateDate is left as supplied, so an update can overwrite
            // it with that value.
            this.StatisticClerkServiceId = keyValue;
        }
        #endregion

    }
}
