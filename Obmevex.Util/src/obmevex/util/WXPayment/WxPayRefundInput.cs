/*
 * Refund request contracts. WxPayRefundInput adds identifiers, a reason, a notify URL and a nested
 * RefundAmount to the inherited credentials, and every member carries [DataMember].
 */
using System.Runtime.Serialization;

namespace Obmevex.Util.WXPayment
{
    [DataContract]
    public class WxPayRefundInput : WXPayModel
    {
        [DataMember]
        public string TransactionId { get; set; }

        [DataMember]
        public string OutTradeNo { get; set; }

        [DataMember]
        public string OutRefundNo { get; set; }

        [DataMember]
        public string Reason { get; set; }

        [DataMember]
        public string NotifyUrl { get; set; }

        [DataMember]
        public RefundAmount Amount { get; set; }
    }

    [DataContract]
    public class RefundAmount
    {
        /// <summary>
        /// Refund and Total start at 0 and Currency at null until assigned.
        /// </summary>
        public RefundAmount() { }

        [DataMember]
        public int Refund { get; set; }
        [DataMember]
        public int Total { get; set; }
        [DataMember]
        public string Currency { get; set; }
    }
}
