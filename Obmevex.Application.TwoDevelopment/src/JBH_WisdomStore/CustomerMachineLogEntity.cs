using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 机台配置日志表
    /// </summary>
	public class CustomerMachineLogEntity 
	{
		#region Model

		/// <summary>
		/// 客户机台日志ID
		/// </summary>
		[Column("CUSTOMERMACHINELOGID")]
		public string CustomerMachineLogId { get; set; }

		/// <summary>
		/// 客户ID
		/// </summary>
		[Column("STORECUSTOMERID")]
		public string StoreCustomerId { get; set; }

		/// <summary>
		/// 机台ID
		/// </summary>
		[Column("MACHINEID")]
		public string MachineId { get; set; }
		
		/// <summary>
		/// 机台在线标识：1 在线，2 离线
		/// </summary>
		[Column("ONLINEMARK")]
		public int? OnlineMark { get; set; }
		/// <summary>
		/// 错误代码
		/// </summary>
		[Column("ERRORCODE")]
		public string ErrorCode { get; set; }
		/// <summary>
		/// 错误推送详情消息
		/// </summary>
		[Column("ERRORINFO")]
		public string ErrorInfo { get; set; }


		/// <summary>
		/// 创建日期
		/// </summary>
		[Column("CREATEDATE")]
		public DateTime? CreateDate { get; set; }

        #endregion

        /// <summary>
        /// 客户名称
        /// </summary>
        [NotMapped]
        public string StoreCustomerName { get; set; }

        /// <summary>
        /// 机台名称
        /// </summary>
        [NotMapped]
        public string MachineName { get; set; }

        #region 扩展操作
        /// <summary>
        /// Sets a new GUID key and the local creation time. OnlineMark is left as the caller set
        /// it, where 1 means online and 2 means offline.
        /// </summary>
        public void Create()
		{
			this.CustomerMachineLogId = Guid.NewGuid().ToString();
			this.CreateDate = DateTime.Now;
		}
		/// <summary>
		/// Sets only the key. This entity has no modify-date column to stamp.
		/// </summary>
		public void Modify(string keyValue)
		{
			this.CustomerMachineLogId = keyValue;
		}
		#endregion

	}
}
