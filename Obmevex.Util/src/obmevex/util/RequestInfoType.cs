namespace Obmevex.Util
{
    /// <summary>
    /// 系统通知事件类型
    /// </summary>
    public enum RequestInfoType
    {
        /// <summary>
        /// 微信每10分钟推送一次Ticket，用于获取第三方平台接口调用凭据
        /// </summary>
        component_verify_ticket,
        /// <summary>
        /// 取消授权通知（发生时间：取消授权时）
        /// </summary>
        unauthorized,
        /// <summary>
        /// 更新授权（发生时间：已授权的公众号/小程序对相应权限集进行了更新）
        /// </summary>
        updateauthorized,
        /// <summary>
        /// 授权（发生时间：授权时，即每次用户授权步骤完成后）
        /// </summary>
        authorized,
        /// <summary>
        /// 快速注册企业小程序回调时间
        /// </summary>
        notify_third_fasteregister,
        /// <summary>
        /// 小程序昵称审核结果事件 （发生时间：小程序改名被拒审核通过时）
        /// </summary>
        wxa_nickname_audit,
        /// <summary>
        /// 第三方平台快速创建小程序成功通知
        /// </summary>
        notify_third_fastverifybetaapp,
        /// <summary>
        /// 第三方平台快速创建测试小程序成功通知
        /// </summary>
        notify_third_fastregisterbetaapp,
        /// <summary>
        /// 备案审核结果通知
        /// </summary>
        notify_icpfiling_verify_result,
        /// <summary>
        /// 发起备案结果通知
        /// </summary>
        notify_apply_icpfiling_result
    }
}
