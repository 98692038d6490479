using System.Web;
using Obmevex.Util;

namespace Obmevex.Application.Base.AuthorizeModule
{
    /// <summary>
    /// 描 述：数据权限
    /// </summary>
    public class DataAuthorizeBLL : DataAuthorizeIBLL
    {
        /// <summary>
        /// Request item that holds the condition: SQL text with its parameter values.
        /// </summary>
        public const string ConditionKey = "DataAuthorCondition";

        public void SetWhereSql()
        {
            // A logged-in user sees the rows he created; the condition is kept for this request only.
            UserInfo userInfo = LoginUserInfo.Get();
            if (userInfo == null || HttpContext.Current == null) return;
            HttpContext.Current.Items[ConditionKey] = new { sql = " CreateUserID = @userId ", userId = userInfo.userId };
        }
    }
}
