/*
 * Row holding a tag's display name and font colour, both plain strings.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ClientConsumerMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class NormalTag
    {
        public string TagName { get; set; }
        public string FontColor { get; set; }
    }
}
