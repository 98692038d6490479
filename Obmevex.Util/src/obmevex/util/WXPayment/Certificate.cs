namespace Obmevex.Util.WXPayment
{
    /// <summary>
    /// 微信支付平台证书（证书列表接口 data 中的一项）；程序里没有读它字段的地方
    /// </summary>
    public class Certificate
    {
    }
}
