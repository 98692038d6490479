using System;
using System.Collections.Generic;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ReqCrCustomActivity
    /// </summary>
    public class ReqCrCustomActivity
    {
        public string ActiveChannelId { get; set; }
        public string ActivityBanner { get; set; }
        public List<CustomActivityProduct> Products { get; set; }
        public string StyleMainId { get; set; }
    }
}
