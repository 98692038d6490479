/*
 * Adds an OutRefundNo string to the merchant credentials inherited from WXPayModel.
 */
namespace Obmevex.Util.WXPayment
{
    public class QueryWxPayRefundInput : WXPayModel
    {
        public string OutRefundNo { get; set; }
    }
}
