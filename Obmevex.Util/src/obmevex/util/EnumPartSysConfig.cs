namespace Obmevex.Util
{
    /// <summary>
    /// 各个电商平台的配置，前缀 1。
    /// </summary>
    public enum EnumPartSysConfig
    {
        /// <summary>
        /// 采购须知
        /// </summary>
        PurchasingNotice = 1
    }
}
