namespace Obmevex.Util
{
    /// <summary>
    /// 接受MQ消息的类型
    /// </summary>
    public enum EnumMessType
    {
        /// <summary>
        ///订单消息
        /// </summary>
        OrderMsg = 2,

        /// <summary>
        /// 货商订单消息
        /// </summary>
        ShopOrderMsg = 1,

        /// <summary>
        /// 系统消息
        /// </summary>
        Message = 0,

        /// <summary>
        /// 产品ID消息
        /// </summary>
        ProductId = 3,

        /// <summary>
        /// 客服入驻审核
        /// </summary>
        ApprovedMsg = 9,

        /// <summary>
        /// 客服入驻启用和禁用
        /// </summary>
        AccountEnabled = 4,

        /// <summary>
        /// 系统升级消息
        /// </summary>
        AppVersion = 5,

        /// <summary>
        /// 优惠券发放消息
        /// </summary>
        CouponIssuance = 6,

        /// <summary>
        /// 跨平台订单生成消息
        /// </summary>
        PHOrderMsg = 7,

        /// <summary>
        /// 活动
        /// </summary>
        PlusMarkMsg = 8,

        /// <summary>
        /// 公司营业执照过期提醒
        /// </summary>
        LicenseCheckMsg = 10,

        /// <summary>
        ///任务队列
        /// </summary>
        RefreshTask = 11
    }
}
