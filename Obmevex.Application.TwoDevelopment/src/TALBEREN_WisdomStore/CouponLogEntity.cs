/*
 * Maps one row of Store_CouponLog, which records a CouponConfigId against a ConsumerMainId. There
 * is no Create helper, so the caller sets CouponLogId and CreateDate.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_CouponLog 的一行
    /// </summary>
    [Table("Store_CouponLog")]
    public class CouponLogEntity
    {
        public string CouponLogId { get; set; }
        public string ConsumerMainId { get; set; }
        public string CouponConfigId { get; set; }
        public DateTime? CreateDate { get; set; }
    }
}
