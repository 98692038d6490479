using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ShopAdDetailRedisModel
    /// </summary>
    public class ShopAdDetailRedisModel
    {
        public int? BrowseCount { get; set; }
        public int? LikeCount { get; set; }
        public int? SharesCount { get; set; }
    }
}
