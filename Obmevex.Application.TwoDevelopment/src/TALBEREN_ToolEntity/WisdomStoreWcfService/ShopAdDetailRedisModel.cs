/*
 * Holds three nullable counters and no logic. A counter that was never set stays null rather than
 * 0.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ShopAdDetailRedisModel 的参数或结果（成员取自调用处）
    /// </summary>
    public class ShopAdDetailRedisModel
    {
        public int? BrowseCount { get; set; }
        public int? LikeCount { get; set; }
        public int? SharesCount { get; set; }
    }
}
