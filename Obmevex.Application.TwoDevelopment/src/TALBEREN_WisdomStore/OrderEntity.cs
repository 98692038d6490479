/*
 * Maps one row of the order-creation summary table, split by AcceptType, which here is a string
 * column rather than the int AcceptType on ConsumerEntity. Create and Modify set the key for
 * insert and update in the same way as on ConsumerEntity.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Application.Base.SystemModule;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_Order_Create_Summary")]
    public class OrderEntity
    {
        /// <summary>
        /// 统计ID
        /// </summary>
        [Column("ID")]
        public string Id { get; set; }
        /// <summary>
        /// 统计日期
        /// </summary>
        [Column("STATISTICSDATE")]
        public DateTime? StatisticsDate { get; set; }
        /// <summary>
        /// 商户ID
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 受理方式
        /// </summary>
        [Column("ACCEPTTYPE")]
        public string AcceptType { get; set; }
        /// <summary>
        /// 下单次数
        /// </summary>
        [Column("ORDERQTY")]
        public int? OrderQty { get; set; }
        /// <summary>
        /// 下单笔数
        /// </summary>
        [Column("ORDERNUM")]
        public int? OrderNum { get; set; }
        /// <summary>
        /// 成交总克重
        /// </summary>
        [Column("TOTALGOLDWEIGHT")]
        public decimal? TotalGoldWeight { get; set; }
        /// <summary>
        /// 总成交金额
        /// </summary>
        [Column("ORDERAMOUNT")]
        public decimal? OrderAmount { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        #region  扩展操作
        /// <summary>
        /// Gives the row a fresh GUID string key and the current local time as CreateDate, so call
        /// it before inserting.
        /// </summary>
        public void Create()
        {
            this.Id = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// Sets only the key, leaving CreateDate and the totals as the caller supplied them.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.Id = keyValue;
        }
        #endregion
    }
}
