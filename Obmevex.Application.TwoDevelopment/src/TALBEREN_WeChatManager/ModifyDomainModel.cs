/*
 * Holds an action string and six separate lists of domain strings, one per category. A caller can
 * fill only the categories it sets, and the rest stay null by default.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public class ModifyDomainModel
    {
        public string action { get; set; }
        public List<string> requestdomain { get; set; }
        public List<string> wsrequestdomain { get; set; }
        public List<string> uploaddomain { get; set; }
        public List<string> downloaddomain { get; set; }
        public List<string> udpdomain { get; set; }
        public List<string> tcpdomain { get; set; }
    }
}
