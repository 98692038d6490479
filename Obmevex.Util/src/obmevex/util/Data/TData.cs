namespace Obmevex.Util
{
    /// <summary>
    /// 服务调用结果：Tag 1 成功，0 失败，-1 异常
    /// </summary>
    public class TData
    {
        public int Tag { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
        public object Data { get; set; }
    }

    /// <summary>
    /// 带类型数据的服务调用结果（Data 与基类的 Data 是同一个值）
    /// </summary>
    public class TData<T> : TData
    {
        public new T Data
        {
            get { return base.Data is T ? (T)base.Data : default(T); }
            set { base.Data = value; }
        }
    }
}
