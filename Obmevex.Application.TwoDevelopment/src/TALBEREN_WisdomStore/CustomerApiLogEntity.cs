/*
 * Maps one row of Store_CustomerApiLog: one logged API call with its ApiCode, customer ids, WeChat
 * identity and KeyData. Create stamps a GUID key and CreateDate before an insert.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_CustomerApiLog 的一行
    /// </summary>
    [Table("Store_CustomerApiLog")]
    public class CustomerApiLogEntity
    {
        public string ApiLogId { get; set; }
        public int? Category { get; set; }
        public string ApiCode { get; set; }
        public string CustomerId { get; set; }
        public string StoreCustomerId { get; set; }
        public string WechatId { get; set; }
        public string WechatNickName { get; set; }
        public string KeyData { get; set; }
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.ApiLogId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key is set here, because the class has no ModifyDate property to stamp.
            this.ApiLogId = keyValue;
        }
    }
}
