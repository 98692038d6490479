/*
 * Maps one Client_V2AddPriceMain row that links an AddPriceSaveId to a customer. Create, run
 * before an insert, sets a new GUID string key and the local CreateDate. The class has no Modify
 * counterpart.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Client_V2AddPriceMain 的一行
    /// </summary>
    [Table("Client_V2AddPriceMain")]
    public class ClientV2AddPriceMainEntity
    {
        public string AddPriceMainId { get; set; }
        public string AddPriceSaveId { get; set; }
        public string CustomerId { get; set; }
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.AddPriceMainId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
    }
}
