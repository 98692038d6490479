namespace Obmevex.Util
{
    /// <summary>
    /// 订单倒计时的验证结果（Utils.CheckCountdown）
    /// </summary>
    public class RtCountdown
    {
        /// <summary>0 倒计时中，1 已到时，2 假期内</summary>
        public int Mark { get; set; }
        /// <summary>剩余分钟</summary>
        public double CountdownMinutes { get; set; }
    }
}
