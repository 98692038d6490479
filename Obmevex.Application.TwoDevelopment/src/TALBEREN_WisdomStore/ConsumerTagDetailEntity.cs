/*
 * Maps one row of Store_ConsumerTagDetail, which links a ConsumerMainId to a ConsumerTagMainId.
 * Create gives it a GUID key and the local time before an insert, and the class has no Modify.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_ConsumerTagDetail 的一行
    /// </summary>
    [Table("Store_ConsumerTagDetail")]
    public class ConsumerTagDetailEntity
    {
        public string ConsumerTagDetailId { get; set; }
        public string ConsumerTagMainId { get; set; }
        public string ConsumerMainId { get; set; }
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.ConsumerTagDetailId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
    }
}
