/*
 * Exposes the app's login API: it hands out the configured initial password, checks credentials,
 * ends a session and tests whether a token is still valid. CheckLogin hashes the posted password,
 * asks the user business layer to verify it, writes a login log entry either way, and on success
 * registers an online operator whose token and login mark go back to the caller. OutLogin and
 * ValidateLogin work on that same operator session through OutLogin's request headers or
 * ValidateLogin's query values. The shared OperatorHelper instance keeps both the online sessions
 * and the failed-attempt counter.
 */
using Obmevex.Application.Base.AuthorizeModule;
using Obmevex.Application.Base.SystemModule;
using Obmevex.Application.Organization;
using Obmevex.Cache.Base;
using Obmevex.Util;
using Obmevex.Util.Operat;
using System;
using System.Data;
using System.Linq;
using System.Net.Http.Formatting;
using System.Text;
using System.Web;
using System.Web.Http;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 描述：登陆接口
    /// </summary>
    [RoutePrefix("api/LoginApi")]
    [HandlerApiLogin(FilterMode.Enforce)]
    public class LoginApiController : WebApiControllerBase
    {
        /// <summary>
        /// 用户业务
        /// </summary>
        private UserIBLL userBll = new UserBLL();

        /// <summary>
        /// 获取初始化的密码
        /// Config里面配置
        /// </summary>
        [HttpGet]
        
        public IHttpActionResult GetInitialPassword()
        {
            // Reads the key from Config and falls back to the literal default when the key is
            // absent.
            string password = Config.GetValue("InitialPassword", "000000").ToString();
            return Success(password);
        }

        /// <summary>
        /// 验证用户登陆合法性
        /// </summary>
        /// <param name="form">posted username and password</param>
        /// <returns></returns>
        [HttpPost]
        [HandlerApiLogin(FilterMode.Ignore)]
        public IHttpActionResult CheckLogin(FormDataCollection form)
        {
            try
            {
                // Both values come straight from the posted form, and the password is never stored
                // or compared in plain form here.
                string username = form.Get("username"), password = form.Get("password");

                System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
                // The digest is taken over the UTF-8 bytes, so the stored hash must have been made
                // the same way for the same password to match.
                byte[] result = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(password));
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < result.Length; i++)
                {
                    // The "x2" format writes each byte as two lowercase hex digits, so byte 10
                    // becomes "0a" and the 16-byte digest becomes a 32-character string.
                    sb.Append(result[i].ToString("x2"));
                }

                // The result carries the success flag and message in LoginOk and LoginMsg, not in
                // an exception, so both outcomes are logged below.
                UserEntity userEntity = userBll.CheckLogin(username, sb.ToString());
                LogEntity logEntity = new LogEntity();
                logEntity.F_CategoryId = 1;
                logEntity.F_OperateTypeId = ((int)OperationType.Login).ToString();
                logEntity.F_OperateType = EnumAttribute.GetDescription(OperationType.Login);
                logEntity.F_OperateAccount = username + "(" + userEntity.F_RealName + ")";
                // Falls back to the typed username when no user id was found, so failed attempts
                // for unknown accounts are still tied to a name.
                logEntity.F_OperateUserId = !string.IsNullOrEmpty(userEntity.F_UserId) ? userEntity.F_UserId : username;
                logEntity.F_Module = Config.GetValue("SoftName");
                if (!userEntity.LoginOk)
                {
                    logEntity.F_ExecuteResult = 0;
                    logEntity.F_ExecuteResultJson = "登录失败:" + userEntity.LoginMsg;
                    LogBLL.WriteLog(logEntity);
                    // Increments the failed-attempt counter and sends the new count back with the
                    // failure message.
                    int num = OperatorHelper.Instance.AddCurrentErrorNum();
                    return Fail(userEntity.LoginMsg, num);

                }
                //在线用户
                Operator user = OperatorHelper.Instance.AddLoginUser(userEntity.F_Account, "Obmevex_WebApi_6.1_PC");
                logEntity.F_ExecuteResult = 1;
                logEntity.F_ExecuteResultJson = "登录成功";
                LogBLL.WriteLog(logEntity);
                // A successful login resets the failed-attempt count that AddCurrentErrorNum
                // raises.
                OperatorHelper.Instance.ClearCurrentErrorNum();

                bool firstLogin = false;
                // A user whose password-update time has never been set is treated as logging in
                // for the first time.
                if (!userEntity.PasswordUpdateTime.HasValue)
                {
                    firstLogin = true;
                }
                bool isWeChat = true;
                CompanyService companyService = new CompanyService();
                // Loads the full company list and keeps the first company whose id matches the
                // user's, or null when none does.
                CompanyEntity com = companyService.GetList().Where(x => x.F_CompanyId == userEntity.F_CompanyId).FirstOrDefault();
                string comType = "";
                if (com != null)
                {
                    comType = com.F_FullName;
                    // Only a company full name containing the first marker word gets that word as
                    // its type, and every other case, a missing company included, falls to the
                    // second word.
                    if (comType.Contains("轮机"))
                    {
                        comType = "轮机";
                    }
                    else
                    {
                        comType = "电气";
                    }
                }
                else
                {
                    comType = "电气";
                }
                return Success("登录成功", new { Token = user.token, LoginMark = user.loginMark, Account = user.account, userId = userEntity.F_UserId, realName = userEntity.F_RealName, isWeChat = isWeChat, firstLogin = firstLogin, CompanyType = comType });
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }

        }
        /// <summary>
        /// 退出系统
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [HandlerApiLogin(FilterMode.Ignore)]
        [TokenAuthorize]
        
        public IHttpActionResult OutLogin()
        {
            try
            {
                // Missing headers become empty strings, so EmptyCurrent gets non-null values.
                string token = HttpContext.Current.Request.Headers["logintoken"] ?? "";
                string loginkey = HttpContext.Current.Request.Headers["loginkey"] ?? "";
                UserInfo userIdentity = LoginUserInfo.Get();
                // Clears the user's stored open id by writing an empty value.
                userBll.UpdateOpenId(userIdentity.userId, "");
                LogEntity logEntity = new LogEntity();
                logEntity.F_CategoryId = 1;
                logEntity.F_OperateTypeId = ((int)OperationType.Exit).ToString();
                logEntity.F_OperateType = EnumAttribute.GetDescription(OperationType.Exit);
                logEntity.F_OperateAccount = userIdentity.account + "(" + userIdentity.realName + ")";
                logEntity.F_OperateUserId = userIdentity.userId;
                logEntity.F_ExecuteResult = 1;
                logEntity.F_ExecuteResultJson = "退出系统";
                logEntity.F_Module = Config.GetValue("SoftName");
                LogBLL.WriteLog(logEntity);

                // Removes the session only after the open-id reset and the log entry, which both
                // use the identity read above.
                OperatorHelper.Instance.EmptyCurrent(token, loginkey);

                return Success("退出系统");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }

        }


        /// <summary>
        /// 验证当前登录是否有效
        /// </summary>
        [HttpGet]
        
        public IHttpActionResult ValidateLogin(string token, string loginkey)
        {
            try
            {
                // The returned state code separates a known user whose login has expired (0) from
                // one who is not logged in (-1).
                OperatorResult op = OperatorHelper.Instance.IsOnLine(token, loginkey);
                string msg = "";
                if (null == op || op.userInfo == null)
                {
                    msg = "权限验证失败，请联系管理员";
                }
                else if (op.stateCode == 0)
                {
                    msg = "用户登录过期";
                }
                else if (op.stateCode == -1)
                {
                    msg = "用户未登录";
                }
                // Any non-empty message means validation failed, and the caller then gets the
                // state code with a blank account and real name.
                if (!string.IsNullOrEmpty(msg))
                {
                    return Fail("验证失败", new { stateCode = op.stateCode, account = "", realName = "" });
                }
                return Success(new { stateCode = op.stateCode, account = op.userInfo.account, realName = op.userInfo.realName });
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

    }
}
