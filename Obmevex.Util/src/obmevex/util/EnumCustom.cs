namespace Obmevex.Util
{
    /// <summary>
    /// 系统自定义配置,自定义从1000开始
    /// </summary>
    public enum EnumCustom
    {
        /// <summary>
        /// 波动价说明
        /// </summary>
        ProductNote = 1001,

        /// <summary>
        /// 报价运费（重楼）采购方式
        /// </summary>
        FeePriceModeCost = 2001,

        /// <summary>
        /// 报价运费（重楼）加价比例或加价固定费用
        /// </summary>
        FeePriceCost = 2002,

        /// <summary>
        /// 报价运费（重楼）附加费用模式
        /// </summary>
        AddFeePriceModeCost = 2003,

        /// <summary>
        /// 报价运费（重楼）附加费用
        /// </summary>
        AddFeePriceCost = 2004,

        /// <summary>
        /// 报价运费（重楼）销售采购方式
        /// </summary>
        FeePriceModeSale = 2011,

        /// <summary>
        /// 报价运费（重楼）销售金额
        /// </summary>
        FeePriceSale = 2012,

        /// <summary>
        /// 报价运费（重楼）销售附加费用销售
        /// </summary>
        AddFeePriceModeSale = 2013,

        /// <summary>
        /// 报价运费（重楼）销售附加费用
        /// </summary>
        AddFeePriceSale = 2014
    }
}
