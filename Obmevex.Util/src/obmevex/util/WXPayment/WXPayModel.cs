/*
 * Base data contract holding merchant credential strings. Each [DataMember] property is included
 * by DataContract serialization, and the refund input types inherit them.
 */
using System.Runtime.Serialization;

namespace Obmevex.Util.WXPayment
{
    [DataContract]
    public class WXPayModel
    {
        [DataMember]
        public string MerchantId { get; set; }
        [DataMember]
        public string SerialNo { get; set; }
        [DataMember]
        public string PrivateKey { get; set; }
        [DataMember]
        public string APIV3Key { get; set; }

    }
}
