namespace Obmevex.Util
{
    /// <summary>
    /// 6位：出错编号
    /// 1； 3100（访问各种URL）、3200（文件相关操作[上传下载批量导入]）、3300（App下载地址文件）、3400（更新服务器）
    /// 2；   101（业务错误）、102（数据异常）
    /// 3；     服务器类型
    /// 6请求服务器异常
    /// 4；请求服务器X交易
    /// 5；    赎金-3900001
    /// 6；    平台-3900002
    /// <remarks>
    /// code 代码中的  不能有 1003结尾  用于错误回调信息   WebControl.js
    /// 例如： 1003；  1013；  1103； 1003 ；1403
    /// </remarks>
    /// </summary>
    public enum EnumCode
    {
        /// <summary>
        /// 订单查询使用
        /// </summary>
        c0 = 0,

        /// <summary>
        /// 查询钢厂价格
        /// </summary>
        c1 = 1,

        /// <summary>
        /// 缓存个性化专题
        /// </summary>
        c1001 = 1001,

        /// <summary>
        /// 修改商家信息
        /// </summary>
        c1002 = 1002,

        /// <summary>
        /// 验证码进行中
        /// </summary>
        c1003 = 1003,

        /// <summary>
        /// 验证码错误
        /// </summary>
        c1004 = 1004,

        /// <summary>
        /// 发送短信失败
        /// </summary>
        c1005 = 1005,

        /// <summary>
        /// 短信发送次数已经达到今天最大值
        /// </summary>
        c1006 = 1006,

        /// <summary>
        /// 缓存个性化封面
        /// </summary>
        c1007 = 1007,

        /// <summary>
        /// 注册数量已经到达上限
        /// </summary>
        c1008 = 1008,

        /// <summary>
        /// 品种价格不存在
        /// </summary>
        c1101 = 1101,

        /// <summary>
        /// 品种不存在
        /// </summary>
        c1102 = 1102,

        /// <summary>
        /// 当前发布方式不允许发布当前品种
        /// </summary>
        c1103 = 1103,

        /// <summary>
        /// 配送费计算方式未维护
        /// </summary>
        c1104 = 1104,

        /// <summary>
        /// 缓存专题异常
        /// </summary>
        c1105 = 1105,

        /// <summary>
        /// 待审核销售订单发布数量达到上限
        /// </summary>
        c1106 = 1106,

        /// <summary>
        /// 配送地址不存在
        /// </summary>
        c1111 = 1111,

        /// <summary>
        /// 地址格式有误
        /// </summary>
        c1112 = 1112,

        /// <summary>
        /// 小程序申请代码错误
        /// </summary>
        c1121 = 1121,

        /// <summary>
        /// 公众平台错误
        /// </summary>
        c1122 = 1122,

        /// <summary>
        /// 平台设置中未维护配送公司
        /// </summary>
        c1123 = 1123,

        /// <summary>
        /// 数据错误，删除了仓库品种数据
        /// </summary>
        c1131 = 1131,

        /// <summary>
        /// 没有商城账户
        /// </summary>
        c2101 = 2101,

        /// <summary>
        /// 不是平台认证账号
        /// </summary>
        c2111 = 2111,

        /// <summary>
        /// 请先审核员工入驻申请
        /// </summary>
        c3001 = 3001,

        /// <summary>
        /// 权限模块为菜单授权模块 ，不可编辑
        /// </summary>
        c3004 = 3004,

        /// <summary>
        /// 发送验证码付款额度已用光
        /// </summary>
        c4001 = 4001,

        /// <summary>
        /// 检测用户登录成功
        /// </summary>
        c5001 = 5001,

        /// <summary>
        /// 接受登录条件成功
        /// </summary>
        c5002 = 5002
    }
}
