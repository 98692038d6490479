/*
 * Holds one result row of a per-customer summary: account fields plus counts. BindNum is an int?
 * and can be null, while ClerksNum and ConsumersNum are plain ints that default to 0.
 */
using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// StoreConsumerSummaryService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class CustomerMdeol
    {
        public string UserName { get; set; }
        public string CustomerId { get; set; }
        public string LoginName { get; set; }
        public string Nickname { get; set; }
        public string EnCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public int ClerksNum { get; set; }
        public int? BindNum { get; set; }
        public int ConsumersNum { get; set; }
    }
}
