using System.ComponentModel;

namespace Obmevex.Util
{
    /// <summary>
    /// 操作类型（写日志用，文字取 Description）
    /// </summary>
    public enum OperationType
    {
        /// <summary>
        /// Values start at 1, so default(OperationType), which is 0, has no member, and
        /// GetDescription gives "0".
        /// </summary>
        [Description("登录")]
        Login = 1,
        [Description("退出")]
        Exit = 2,
        [Description("新增")]
        Add = 3,
        [Description("删除")]
        Delete = 4,
        [Description("修改")]
        Update = 5,
        [Description("编辑")]
        Edit = 6,
        [Description("移除")]
        Remove = 7
    }
}
