using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CategoryModel
    /// </summary>
    public class CategoryModel
    {
    }
}
