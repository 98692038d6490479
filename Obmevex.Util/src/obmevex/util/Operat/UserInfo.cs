/*
 * Holds the logged-in user's basic fields and finds that user for the current request. Get checks
 * the per-request item set by OperatorHelper first, then the Session login, then the
 * logintoken/loginkey headers.
 */
using Obmevex.Util.Operat;
using System.Web;

namespace Obmevex.Util
{
    /// <summary>
    /// 登录用户信息
    /// </summary>
    public partial class UserInfo
    {
        /// <summary>用户主键</summary>
        public string userId { get; set; }
        /// <summary>账号</summary>
        public string account { get; set; }
        /// <summary>姓名</summary>
        public string realName { get; set; }
    }

    /// <summary>
    /// 取当前请求的登录用户
    /// </summary>
    public static partial class LoginUserInfo
    {
        /// <summary>
        /// 本次请求已验证过的用户；否则按 Session，再按请求头 logintoken/loginkey 查在线用户。
        /// 没有登录用户（或不在请求中）时给各项为空的 UserInfo。
        /// </summary>
        public static UserInfo Get()
        {
            var context = HttpContext.Current;
            if (context == null) return new UserInfo();
            var userInfo = context.Items[OperatorHelper.UserInfoItemKey] as UserInfo;
            // A successful IsOnLine writes this item, so later calls in the same request stop
            // here.
            if (userInfo != null) return userInfo;
            OperatorResult result = OperatorHelper.Instance.IsOnLine();
            if (result.stateCode != 1)
            {
                result = OperatorHelper.Instance.IsOnLine(context.Request.Headers["logintoken"] ?? "", context.Request.Headers["loginkey"] ?? "");
            }
            return result.userInfo ?? new UserInfo();
        }
    }
}
