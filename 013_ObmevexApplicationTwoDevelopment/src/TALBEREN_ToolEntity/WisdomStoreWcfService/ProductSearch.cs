using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ProductSearch
    /// </summary>
    public class ProductSearch
    {
        public int? GoodsMark { get; set; }
    }
}
