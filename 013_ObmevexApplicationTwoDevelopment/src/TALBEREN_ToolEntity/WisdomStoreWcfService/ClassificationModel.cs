using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ClassificationModel
    /// </summary>
    public class ClassificationModel
    {
    }
}
