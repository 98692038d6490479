namespace Obmevex.Util.WXPayment
{
    /// <summary>
    /// 微信支付平台证书（证书列表接口 data 中的一项）
    /// </summary>
    public class Certificate
    {
        public string serial_no { get; set; }
        public string effective_time { get; set; }
        public string expire_time { get; set; }
        public EncryptCertificate encrypt_certificate { get; set; }
    }

    /// <summary>
    /// 加密的证书内容
    /// </summary>
    public class EncryptCertificate
    {
        public string algorithm { get; set; }
        public string nonce { get; set; }
        public string associated_data { get; set; }
        public string ciphertext { get; set; }
    }
}
