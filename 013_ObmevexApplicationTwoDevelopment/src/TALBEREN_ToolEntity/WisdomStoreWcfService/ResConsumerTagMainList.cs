using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResConsumerTagMainList
    /// </summary>
    public class ResConsumerTagMainList
    {
    }
}
