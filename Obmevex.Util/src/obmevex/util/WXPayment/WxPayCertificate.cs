/*
 * Holds a list of Certificate objects in data, which stays null after construction.
 */
using System.Collections.Generic;

namespace Obmevex.Util.WXPayment
{
    public class WxPayCertificate
    {
        public List<Certificate> data { get; set; }
        public WxPayCertificate() { }
    }
}
