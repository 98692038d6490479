using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResStatisticConsumerModel
    /// </summary>
    public class ResStatisticConsumerModel
    {
    }
}
