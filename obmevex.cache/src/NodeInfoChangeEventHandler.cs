namespace obmevex.cache
{
    /// <summary>
    /// 当标签值发生变化时，触发
    /// </summary>
    public delegate void NodeInfoChangeEventHandler(string nodeName, TagVO data);
}
