/*
 * Each member has an explicit number (1, 8, 9, 10, not consecutive), so a value keeps its number
 * when members are added or reordered.
 */
using System.ComponentModel;

namespace obmevex.iapplication
{
    /// <summary>
    /// 操作类型（写日志用，文字取 Description）
    /// </summary>
    public enum OperationType
    {
        [Description("登录")]
        Login = 1,
        [Description("执行")]
        Execute = 8,
        [Description("异常")]
        Exception = 9,
        [Description("错误")]
        Error = 10
    }
}
