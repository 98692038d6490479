/*
 * Tracks logged-in users in the ASP.NET process cache and checks tokens against it. AddLoginUser
 * stores an Operator under a new login mark with a 12-hour sliding expiry and also writes the
 * token and mark to Session. IsOnLine looks the entry up, compares the token and refreshes
 * lastTime, and EmptyCurrent removes the entry. The class also counts failed logins per client IP
 * and writes operation log rows through SqlSugarHelper.Db. All of this state lives in
 * HttpRuntime.Cache, so it belongs to one application process and is lost when that process
 * restarts.
 */
using Obmevex.Util.SqlSugar;
using System;
using System.Linq;
using System.Web;
using WebCache = System.Web.Caching.Cache;
using SugarParameter = global::SqlSugar.SugarParameter;

namespace Obmevex.Util.Operat
{
    /// <summary>
    /// 在线用户：登录记入进程缓存（键为登录标记），浏览器另在 Session 里记令牌，
    /// 客户端凭请求头 logintoken/loginkey 验证。用户资料与操作日志在库表 lr_base_user、lr_base_log。
    /// </summary>
    public partial class OperatorHelper
    {
        /// <summary>
        /// One shared instance. The class has no instance fields, and all of its state is in the
        /// cache and in Session.
        /// </summary>
        public static OperatorHelper Instance { get; } = new OperatorHelper();

        /// <summary>HttpContext.Items 中本次请求已验证用户的键</summary>
        public const string UserInfoItemKey = "Obmevex_LoginUserInfo";
        private const string SessionToken = "Obmevex_Token";
        private const string SessionLoginMark = "Obmevex_LoginMark";
        private const string OnlineKey = "Obmevex_Online_";
        private const string ErrorKey = "Obmevex_LoginError_";
        /// <summary>多久没有验证就算登录过期</summary>
        private static readonly TimeSpan LoginSpan = TimeSpan.FromHours(12);

        /// <summary>
        /// HttpRuntime.Cache is application-wide, so every request and every user shares these
        /// entries.
        /// </summary>
        private static WebCache cache { get { return HttpRuntime.Cache; } }

        /// <summary>
        /// 登记登录用户，返回带令牌与登录标记的 Operator；请求有 Session 时记入 Session
        /// </summary>
        public Operator AddLoginUser(string account, string appId)
        {
            // loginMark (a GUID with hyphens) is the cache key, and token (a GUID without hyphens)
            // is the value compared on each check. Both are new for each login.
            var op = new Operator
            {
                appId = appId,
                account = account,
                loginMark = Guid.NewGuid().ToString(),
                token = Guid.NewGuid().ToString("N"),
                lastTime = DateTime.Now,
                userInfo = GetUserInfo(account)
            };
            // With sliding expiration, the entry is dropped after 12 hours without access, and
            // each cache.Get in IsOnLine counts as an access.
            cache.Insert(OnlineKey + op.loginMark, op, null, WebCache.NoAbsoluteExpiration, LoginSpan);
            WebHelper.WriteSession(SessionToken, op.token);
            WebHelper.WriteSession(SessionLoginMark, op.loginMark);
            // Marks the user as verified for the rest of this request, so LoginUserInfo.Get needs
            // no second lookup.
            WebHelper.WriteHttpItems(UserInfoItemKey, op.userInfo);
            return op;
        }

        /// <summary>
        /// 按 Session 里的令牌验证
        /// </summary>
        public OperatorResult IsOnLine()
        {
            // Without a Session both values are empty strings, so the result is -1.
            return IsOnLine(WebHelper.GetSession(SessionToken), WebHelper.GetSession(SessionLoginMark));
        }

        /// <summary>
        /// 按令牌与登录标记验证；通过时把用户记入本次请求
        /// </summary>
        public OperatorResult IsOnLine(string token, string loginMark)
        {
            var result = new OperatorResult { stateCode = -1 };
            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(loginMark)) return result;
            var op = cache.Get(OnlineKey + loginMark) as Operator;
            // An unknown mark and a wrong token both give -1, not 0.
            if (op == null || op.token != token) return result;
            // Checks lastTime in addition to the cache's own expiry. For example, a lastTime 13
            // hours ago gives state 0 and removes the entry.
            if (DateTime.Now - op.lastTime > LoginSpan)
            {
                cache.Remove(OnlineKey + loginMark);
                result.stateCode = 0;
                return result;
            }
            // Setting lastTime on the cached object moves the 12-hour window forward without
            // re-inserting it, because the cache holds this same object.
            op.lastTime = DateTime.Now;
            result.stateCode = 1;
            result.userInfo = op.userInfo;
            WebHelper.WriteHttpItems(UserInfoItemKey, op.userInfo);
            return result;
        }

        /// <summary>
        /// 退出：去掉这次登录
        /// </summary>
        public void EmptyCurrent(string token, string loginMark)
        {
            // The cache entry is removed only when the given token matches the one stored for that
            // mark.
            var op = string.IsNullOrEmpty(loginMark) ? null : cache.Get(OnlineKey + loginMark) as Operator;
            if (op != null && op.token == token) cache.Remove(OnlineKey + loginMark);
            // Session is cleared only when it holds this same token, so logging out another token
            // leaves the current Session login in place.
            if (WebHelper.GetSession(SessionToken) == token)
            {
                WebHelper.RemoveSession(SessionToken);
                WebHelper.RemoveSession(SessionLoginMark);
            }
        }

        #region 登录错误次数（按客户端 IP，一天内有效）
        public int GetCurrentErrorNum()
        {
            // The counter is keyed by client IP, so clients behind one address share a count.
            object num = cache.Get(ErrorKey + ClientIp());
            return num == null ? 0 : (int)num;
        }

        public int AddCurrentErrorNum()
        {
            int num = GetCurrentErrorNum() + 1;
            // Each increment re-inserts the count with a new absolute expiry one day ahead, so the
            // count lasts one day from the latest failure.
            cache.Insert(ErrorKey + ClientIp(), num, null, DateTime.Now.AddDays(1), WebCache.NoSlidingExpiration);
            return num;
        }

        public void ClearCurrentErrorNum()
        {
            cache.Remove(ErrorKey + ClientIp());
        }
        #endregion

        /// <summary>
        /// 写一条操作日志（当前登录用户、客户端 IP）
        /// </summary>
        public void WriteOperateLog(OperateLogModel model)
        {
            // With no login, user has null fields, so the row gets a null user id and a null
            // account.
            UserInfo user = LoginUserInfo.Get();
            // Category 3 and execute result 1 are fixed values, and the account is written as
            // "account(realName)".
            SqlSugarHelper.Db.Ado.ExecuteCommand(
                "INSERT INTO lr_base_log (F_LogId, F_CategoryId, F_SourceObjectId, F_SourceContentJson, F_OperateTime, F_OperateUserId, F_OperateAccount, F_OperateTypeId, F_OperateType, F_Module, F_IPAddress, F_ExecuteResult, F_ExecuteResultJson) " +
                "VALUES (@id, 3, @objectId, @content, @time, @userId, @account, @typeId, @type, @module, @ip, 1, @result)",
                new[] {
                new SugarParameter("@id", Guid.NewGuid().ToString()),
                new SugarParameter("@objectId", model.sourceObjectId),
                new SugarParameter("@content", model.sourceContentJson),
                new SugarParameter("@time", DateTime.Now),
                new SugarParameter("@userId", user.userId),
                new SugarParameter("@account", user.account == null ? null : user.account + "(" + user.realName + ")"),
                new SugarParameter("@typeId", ((int)model.type).ToString()),
                new SugarParameter("@type", EnumAttribute.GetDescription(model.type)),
                new SugarParameter("@module", model.title),
                new SugarParameter("@ip", ClientIp()),
                new SugarParameter("@result", "访问地址：" + model.url) });
        }

        /// <summary>
        /// 按账号读用户资料
        /// </summary>
        private static UserInfo GetUserInfo(string account)
        {
            // If no row matches, the result is a UserInfo with only account set, so AddLoginUser
            // still stores a user object.
            return SqlSugarHelper.Db.Ado.SqlQuery<UserInfo>(
                "SELECT F_UserId AS userId, F_Account AS account, F_RealName AS realName FROM lr_base_user WHERE F_Account = @account",
                new SugarParameter("@account", account)).FirstOrDefault() ?? new UserInfo { account = account };
        }

        private static string ClientIp()
        {
            var context = HttpContext.Current;
            // Outside a request the IP is an empty string, so error counts from such calls all
            // share one key.
            return context == null ? "" : context.Request.UserHostAddress;
        }
    }
}
