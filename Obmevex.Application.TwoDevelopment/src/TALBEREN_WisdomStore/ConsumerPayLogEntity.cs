using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;
using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// One payment record for a customer order, mapped to upper-case column names through Column
    /// attributes.
    /// </summary>
    [Table("Store_ConsumerPayLog")]
    public   class ConsumerPayLogEntity
    {
	    #region 实体成员

        /// <summary>
		/// 支付流水ID
		/// </summary>
		/// <returns></returns>
		[Column("PAYLOGID")]
		public string PayLogId { get; set; }
		/// <summary>
		/// 支付流水编码
		/// </summary>
		/// <returns></returns>
		[Column("PAYLOGNO")]
		public string PayLogNo { get; set; }
		/// <summary>
		/// 客户ID
		/// </summary>
		/// <returns></returns>
		[Column("CUSTOMERID")]
		public string CustomerId { get; set; }
		/// <summary>
		/// 订单ID
		/// </summary>
		/// <returns></returns>
		[Column("ORDERID")]
		public string OrderId { get; set; }
		/// <summary>
		/// 订单编码
		/// </summary>
		/// <returns></returns>
		[Column("ORDERNO")]
		public string OrderNo { get; set; }
		/// <summary>
		/// 商品描述
		/// </summary>
		/// <returns></returns>
		[Column("DESCRIPTION")]
		public string Description { get; set; }
		/// <summary>
		/// 支付金额
		/// </summary>
		/// <returns></returns>
		[Column("AMOUNT")]
		public decimal? Amount { get; set; }
		/// <summary>
		/// 附加数据
		/// </summary>
		/// <returns></returns>
		[Column("ATTACH")]
		public string Attach { get; set; }
		/// <summary>
		/// 支付方式
		/// </summary>
		/// <returns></returns>
		[Column("TRADEMODE")]
		public int? TradeMode { get; set; }
		/// <summary>
		/// 交易日期
		/// </summary>
		/// <returns></returns>
		[Column("TRADEDATE")]
		public DateTime? TradeDate { get; set; }
		/// <summary>
		/// 微信支付订单号
		/// </summary>
		/// <returns></returns>
		[Column("TRANSACTIONID")]
		public string TransactionId { get; set; }
		/// <summary>
		/// 交易类型
		/// </summary>
		/// <returns></returns>
		[Column("TRADETYPE")]
		public string TradeType { get; set; }
		/// <summary>
		/// 交易状态
		/// </summary>
		/// <returns></returns>
		[Column("TRADESTATE")]
		public string TradeState { get; set; }
		/// <summary>
		/// 交易状态描述
		/// </summary>
		/// <returns></returns>
		[Column("TRADESTATEDESC")]
		public string TradeStateDesc { get; set; }
		/// <summary>
		/// 付款银行
		/// </summary>
		/// <returns></returns>
		[Column("BANKTYPE")]
		public string BankType { get; set; }
		/// <summary>
		/// 订单失效时间
		/// </summary>
		/// <returns></returns>
		[Column("TIMEEXPIRE")]
		public string TimeExpire { get; set; }
		/// <summary>
		/// 支付成功时间
		/// </summary>
		/// <returns></returns>
		[Column("SUCCESSTIME")]
		public string SuccessTime { get; set; }
		/// <summary>
		/// 标价金额
		/// </summary>
		/// <returns></returns>
		[Column("PAYAMOUNT")]
		public decimal? PayAmount { get; set; }
		/// <summary>
		/// 终端IP
		/// </summary>
		/// <returns></returns>
		[Column("PAYECLIENTIP")]
		public string PayeClientIp { get; set; }
		/// <summary>
		/// 设备ID
		/// </summary>
		/// <returns></returns>
		[Column("DEVICEID")]
		public string DeviceId { get; set; }
		/// <summary>
		/// 备注
		/// </summary>
		/// <returns></returns>
		[Column("REMARK")]
		public string Remark { get; set; }
		/// <summary>
		/// 支付状态
		/// </summary>
		/// <returns></returns>
		[Column("PAYMARK")]
		public int? PayMark { get; set; }
		/// <summary>
		/// 有效标志
		/// </summary>
		/// <returns></returns>
		[Column("ENABLEDMARK")]
		public int? EnabledMark { get; set; }
		/// <summary>
		/// 创建时间
		/// </summary>
		/// <returns></returns>
		[Column("CREATEDATE")]
		public DateTime? CreateDate { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
        /// 写入数据前处理
        /// </summary>
        public void Create()
        {
            // A new record always gets a fresh GUID key, the local server time as CreateDate, and
            // EnabledMark 1, which overwrites any values the caller set.
            this.PayLogId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
        }

        /// <summary>
        /// 修改数据前处理
        /// </summary>
        /// <param name="keyValue"></param>
        public void Modify(string keyValue)
        {
            // Only the key is replaced; every other field is written as the caller supplied it,
            // including nulls.
            this.PayLogId = keyValue;
        }
        #endregion
	}
}
