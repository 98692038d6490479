using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// GoldTypeEntity
    /// </summary>
    public class GoldTypeEntity
    {
        public string GoldTypeId { get; set; }
        public string GoldTypeName { get; set; }
        public int? SortCode { get; set; }
    }
}
