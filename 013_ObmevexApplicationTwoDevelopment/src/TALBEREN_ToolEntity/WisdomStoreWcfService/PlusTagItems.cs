using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// PlusTagItems
    /// </summary>
    public class PlusTagItems
    {
        public string TagItemId { get; set; }
        public string TagId { get; set; }
        public string TagItemName { get; set; }
        public string ProductId { get; set; }
        public string GoldTypeId { get; set; }
        public string CategoryId { get; set; }
    }
}
