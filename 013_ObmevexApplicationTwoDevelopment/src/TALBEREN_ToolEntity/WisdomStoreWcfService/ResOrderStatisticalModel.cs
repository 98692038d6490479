using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResOrderStatisticalModel
    /// </summary>
    public class ResOrderStatisticalModel
    {
    }
}
