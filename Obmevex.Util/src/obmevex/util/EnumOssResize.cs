namespace Obmevex.Util
{
    /// <summary>
    /// oss 文件压缩
    /// </summary>
    public enum EnumOssResize
    {
        /// <summary>
        /// Each value equals the number in its name, so casting yields that width.
        /// </summary>
        W150 = 150,
        W300 = 300,
        W800 = 800,
        W1000 = 1000
    }
}
