namespace obmevex.util
{
    /// <summary>
    /// 接口返回: code, info and data of every answer.
    /// </summary>
    public class ResParameter
    {
        public Obmevex.Util.ResponseCode code { get; set; }
        public string info { get; set; }
        public object data { get; set; }
    }

    /// <summary>
    /// 跨库连接 entry of ServerOp.CrossDbInfo; program A reads none of its fields.
    /// </summary>
    public class CrossDbInfo
    {
    }
}
