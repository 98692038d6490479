/*
 * Plain property bags with lowercase names and no serialization attributes, so serializers map
 * them by property name as written. They carry no behavior.
 */
namespace Obmevex.Util.WXPayment
{
    public class WxPayPlaceOrderOutput
    {
        public string timestamp { get; set; }
        public string nonce { get; set; }
        public string prepayid { get; set; }
        public string paySign { get; set; }
    }
    public class WxSceneInfoModel
    {
      public string device_id { get; set; }
    }
    public class WxPayerModel
    {
       public string openid { get; set; }
    }
    public class RefundAmountFrom
    {
        public string account { get; set; }
        /// <summary>
        /// amount is an int, while account is free text.
        /// </summary>
        public int amount { get; set; }
    }
}
