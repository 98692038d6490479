using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Read model joining customer identity with purchase totals; the extension fields are
    /// aggregates, not customer columns.
    /// </summary>
    public class CustomerBehaviorModel  
    {

        /// <summary>
        /// String key matching ClientCustomerMainEntity.CustomerId, while CustomerIntId carries the
        /// numeric identifier.
        /// </summary>
        public string CustomerId { get; set; }

        /// <summary>
        /// 客户编码
        /// </summary>
        public string EnCode { get; set; }
        /// <summary>
        /// 登录账号
        /// </summary>
        public string LoginName { get; set; }
       
        /// <summary>
        /// 姓名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string Nickname { get; set; }

    
        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 短信手机
        /// </summary>
        public string SMSMobile { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int? SortCode { get; set; }

        /// <summary>
        /// 有效标志
        /// </summary>
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int? EnabledMark { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public int? CheckMark { get; set; }


        /// <summary>
        /// 会员
        /// </summary>
        public int? PlusMark { get; set; }
        /// <summary>
        /// 系统商户
        /// </summary>
        public int? SystemMark { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }




        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateDate { get; set; }
        #region 扩展字段


        /// <summary>
        /// 客戶Int 
        /// </summary>
        public int? CustomerIntId { get; set; }

        /// <summary>
        ///备注
        /// </summary>
        public string Notes { get; set; }


        /// <summary>
        ///总单数
        /// </summary>
        public int? TotalTimes { get; set; }


        /// <summary>
        /// 总重量
        /// </summary>
        public decimal? TotalGoldWeight { get; set; }


        /// <summary>
        ///总数量 
        /// </summary>
       public int? TotalQuantity { get; set; }

        /// <summary>
        /// 最后下单时间 
        /// </summary>
       public DateTime? LastCreateDate { get; set; }
        #endregion

    }
}
