using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// NormalTag
    /// </summary>
    public class NormalTag
    {
        public string TagName { get; set; }
        public string FontColor { get; set; }
    }
}
