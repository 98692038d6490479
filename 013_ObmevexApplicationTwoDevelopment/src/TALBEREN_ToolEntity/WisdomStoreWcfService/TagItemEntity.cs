using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// TagItemEntity
    /// </summary>
    public class TagItemEntity
    {
    }
}
