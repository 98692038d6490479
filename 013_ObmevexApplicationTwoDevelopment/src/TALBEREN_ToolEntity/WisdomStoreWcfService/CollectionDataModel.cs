using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CollectionDataModel
    /// </summary>
    public class CollectionDataModel
    {
    }
}
