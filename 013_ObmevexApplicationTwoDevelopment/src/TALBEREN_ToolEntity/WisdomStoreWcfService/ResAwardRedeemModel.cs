using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResAwardRedeemModel
    /// </summary>
    public class ResAwardRedeemModel
    {
        public int? AwardCount { get; set; }
        public int? RedeemNum { get; set; }
    }
}
