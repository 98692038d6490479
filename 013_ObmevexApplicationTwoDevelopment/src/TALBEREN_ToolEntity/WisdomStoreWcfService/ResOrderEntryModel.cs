using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResOrderEntryModel
    /// </summary>
    public class ResOrderEntryModel
    {
    }
}
