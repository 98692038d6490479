/*
 * Maps one row of Store_ConsumerRecord_Summary, which holds view counts per statistics date,
 * customer and visitor, through Column attributes. The four NotMapped name fields are not table
 * columns; they are filled only when a query selects matching aliases, as the joined page query
 * does.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    ///用户访问统计日志表
    /// </summary>
    [Table("Store_ConsumerRecord_Summary")]
    public class ConsumerRecordEntity
    {
        [Column("ID")]
        public string Id { get; set; }
        [Column("STATISTICSDATE")]
        public DateTime? StatisticsDate { get; set; }
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        [Column("VISITORID")]
        public string VisitorId { get; set; }
        [Column("CLERKMARK")]
        public int? ClerkMark { get; set; }
        [Column("CATEGORY")]
        public int? Category { get; set; }
        [Column("VIEWSNUM")]
        public int? ViewsNum { get; set; }
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        [NotMapped]
        public string UserName { get; set; }
        [NotMapped]
        public string NickName { get; set; }
        [NotMapped]
        public string LoginName { get; set; }
        [NotMapped]
        public string EnCode { get; set; }

        #region 扩展操作
        /// <summary>
        /// Prepares a new row for insert by assigning a fresh GUID string key and stamping
        /// CreateDate with local time. Every other field keeps what the caller set.
        /// </summary>
        public void Create()
        {
            this.Id = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// Only sets the key before an update. No modify time or user is recorded.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.Id = keyValue;
        }
        #endregion
    }
}
