/*
 * Maps one row of Client_CustomerPlusLog. PreState and PreExpirationDate sit beside NowState and
 * ExpirationDate, with CategoryId and PlusNote describing the change. Create stamps a GUID key and
 * CreateDate before an insert, and the class has no Modify.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Client_CustomerPlusLog 的一行
    /// </summary>
    [Table("Client_CustomerPlusLog")]
    public class CustomerPlusLogEntity
    {
        public string CustomerPlusLogId { get; set; }
        public int? CategoryId { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public string CustomerId { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public int? NowState { get; set; }
        public string PlusNote { get; set; }
        public DateTime? PreExpirationDate { get; set; }
        public int? PreState { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.CustomerPlusLogId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
    }
}
