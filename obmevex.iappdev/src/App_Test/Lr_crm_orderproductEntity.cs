/*
 * Maps a detail row of lr_crm_orderproduct under its own key F_OrderEntryId, so one order can own
 * many rows.
 */
using cd.dapper.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 订单商品（明细），F_OrderId 关联订单
    /// </summary>
    [Table("lr_crm_orderproduct")]
    public class Lr_crm_orderproductEntity
    {
        [Key]
        public string F_OrderEntryId { get; set; }
        public string F_OrderId { get; set; }
    }
}
