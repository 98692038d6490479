using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 会员信息
    /// </summary>
     public  class CustomerPlusModel
    {
        /// <summary>
        /// 会员Id
        /// </summary>
        public string CustomerPlusId { get; set; }
        /// <summary>
        /// 客户Id
        /// </summary>
        public string CustomerId { get; set; }

        /// <summary>
        /// 加盟版Id
        /// </summary>
        public int? PlusMark { get; set; }

        /// <summary>
        /// 试用版
        /// </summary>
        public int? PlusTestMark { get; set; }

       
        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime? ExpirationDate { get; set; }


        /// <summary>
        /// 等级
        /// </summary>
        public int? CustLevelId { get; set; }
        /// <summary>
        /// 推荐人id
        /// </summary>
        public string ReferrerId { get; set; }
    }
}
