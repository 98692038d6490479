/*
 * Data shapes for the login layer. Operator is the record cached for each login, OperatorResult is
 * what an online check returns, and OperateLogModel carries the fields written to the operation
 * log.
 */
using System;

namespace Obmevex.Util.Operat
{
    /// <summary>
    /// 一次登录（在线用户）
    /// </summary>
    public class Operator
    {
        /// <summary>登录的应用（客户端）标识</summary>
        public string appId { get; set; }
        /// <summary>登录标记（一次登录一个）</summary>
        public string loginMark { get; set; }
        /// <summary>登录令牌</summary>
        public string token { get; set; }
        /// <summary>
        /// Account the login was made with; it is also the key used to load userInfo at login.
        /// </summary>
        public string account { get; set; }
        /// <summary>最后一次验证通过的时间</summary>
        public DateTime lastTime { get; set; }
        /// <summary>
        /// Loaded once at login and handed back on every successful online check.
        /// </summary>
        public UserInfo userInfo { get; set; }
    }

    /// <summary>
    /// 在线验证结果：stateCode 1 在线，0 登录已过期，-1 未登录
    /// </summary>
    public class OperatorResult
    {
        public int stateCode { get; set; }
        public UserInfo userInfo { get; set; }
    }

    /// <summary>
    /// 操作日志
    /// </summary>
    public class OperateLogModel
    {
        /// <summary>功能（模块）名</summary>
        public string title { get; set; }
        /// <summary>
        /// Written to the log both as its integer value and as its description text.
        /// </summary>
        public OperationType type { get; set; }
        /// <summary>访问地址</summary>
        public string url { get; set; }
        /// <summary>被操作对象的主键</summary>
        public string sourceObjectId { get; set; }
        /// <summary>被操作的内容</summary>
        public string sourceContentJson { get; set; }
    }
}
