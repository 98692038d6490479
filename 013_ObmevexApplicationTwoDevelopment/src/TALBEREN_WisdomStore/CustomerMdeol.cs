using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomerMdeol
    /// </summary>
    public class CustomerMdeol
    {
        public string UserName { get; set; }
        public string CustomerId { get; set; }
        public string LoginName { get; set; }
        public string Nickname { get; set; }
        public string EnCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public int? ClerksNum { get; set; }
        public int? BindNum { get; set; }
        public int? ConsumersNum { get; set; }
    }
}
