using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResConfigDetailModel
    /// </summary>
    public class ResConfigDetailModel
    {
    }
}
