/*
 * Plain pair of code and message strings, both null until set.
 */
namespace Obmevex.Util.WXPayment
{
  public class WxPayNotifyModel
    {
        public string code { get; set; }
        public string message { get; set; }
    }
}
