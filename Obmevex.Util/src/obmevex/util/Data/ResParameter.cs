namespace Obmevex.Util
{
    /// <summary>
    /// 接口返回的统一结构
    /// </summary>
    public class ResParameter
    {
        /// <summary>返回码</summary>
        public ResponseCode code { get; set; }
        /// <summary>返回信息</summary>
        public string info { get; set; }
        /// <summary>返回数据</summary>
        public object data { get; set; }
    }
}
