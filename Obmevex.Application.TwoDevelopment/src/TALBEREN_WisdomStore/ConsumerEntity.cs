/*
 * Defines the row shape of a per-consumer order summary table and a per-clerk result shape for
 * listing queries. ConsumerEntity is mapped column by column to Store_Consumer_Summary. Its Create
 * and Modify methods are what the service's save path calls to set the key before inserting or
 * updating. ClerkModel has no table mapping and only receives the aggregated rows the service's
 * clerk query returns.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Application.Base.SystemModule;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// One instance is one summary row, keyed by the string Id. The list queries select every
    /// mapped column except TotalGoldWeight.
    /// </summary>
    [Table("Store_Consumer_Summary")]
    public class ConsumerEntity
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
        /// 企业ID
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 导购ID
        /// </summary>
        [Column("CUSTOMERCLERKID")]
        public string CustomerClerkId { get; set; }
        /// <summary>
        /// 消费者ID
        /// </summary>
        [Column("CONSUMERMAINID")]
        public string ConsumerMainId { get; set; }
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
        /// 总成交金额
        /// </summary>
        [Column("ORDERAMOUNT")]
        public decimal? OrderAmount { get; set; }
        /// <summary>
        /// 成交总克重
        /// </summary>
        [Column("TOTALGOLDWEIGHT")]
        public decimal? TotalGoldWeight { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// These four members are marked NotMapped, so they take no part in the table mapping, and
        /// none of the queries here select them.
        /// </summary>
        [NotMapped]
        public string UserName { get; set; }
        [NotMapped]
        public string LoginName { get; set; }
        [NotMapped]
        public string EnCode { get; set; }
        [NotMapped]
        public int AcceptType { get; set; }

        #region  扩展操作
        /// <summary>
        /// Used on the insert path: assigns a new GUID string as Id and stamps CreateDate with the
        /// machine's local time, overwriting any values already set.
        /// </summary>
        public void Create()
        {
            this.Id = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// Used on the update path: only Id changes, so CreateDate and every other field keep
        /// whatever the caller put in the entity.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.Id = keyValue;
        }
        #endregion
    }
    /// <summary>
    /// Filled by the clerk listing query. ConsumersNum is a count of linked consumers that the SQL
    /// turns into 0 when there are none. The three order fields are sums over that clerk's summary
    /// rows.
    /// </summary>
    public class ClerkModel
    {
        /// <summary>
        /// 商户ID
        /// </summary>
        public string CustomerId { get; set; }
        /// <summary>
        /// 导购Id
        /// </summary>
        public string CustomerClerkId { get; set; }
        /// <summary>
        /// 导购员昵称
        /// </summary>
        public string Nickname { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        public string Contact { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateDate { get; set; }
        //消费者总数
        public int ConsumersNum { get; set; }
        //下单次数
        public int OrderQty { get; set; }
        //下单笔数
        public int OrderNum { get; set; }
        //总成交金额
        public decimal? OrderAmount { get; set; }
    }
}
