/*
 * Holds order totals as a single row. The count is kept as a string while both amounts are
 * nullable decimals, so the count has to be parsed before any arithmetic.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreClientOrderEntryTocService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResOrderStatisticalModel
    {
        public string ToDayOrderCnt { get; set; }
        public decimal? ToDayOrderAmount { get; set; }
        public decimal? CumulativeOrderAmount { get; set; }
    }
}
