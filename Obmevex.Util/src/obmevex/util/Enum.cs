namespace Obmevex.Util
{
    /// <summary> 备案状态 </summary>
    public enum BeianStatus
    {
        // 提交成功
        平台审核中 = 2,
        平台审核驳回 = 3,
        // 管局审核中
        管局审核中 = 4,
        // 管局审核驳回
        管局审核驳回 = 5,
        // 已备案
        已备案 = 6,
        /// <summary>
        /// The unfiled states start at 1024 and form a separate range from the review states 2 to
        /// 6.
        /// </summary>
        未备案 = 1024,
        未备案_小程序基本信息未填 = 1025,
        未备案_小程序类目未填 = 1026,
        /// <summary>
        /// 1027 is 1024 + 1 + 2, which is both missing items of 1025 and 1026 combined.
        /// </summary>
        未备案_小程序基本信息未填_小程序类目未填 = 1027,
    }

    /// <summary> 规则编码 </summary>
    public enum CodeRuleEnum
    {
        /// <summary>订单编码</summary>
        CrmOrderCode = 10000,
        /// <summary>客户编码</summary>
        CrmCustomerCode = 10003,
        /// <summary>机会编码</summary>
        CrmChanceCode = 10002,
    }
}
