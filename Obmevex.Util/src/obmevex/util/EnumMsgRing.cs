/*
 * Phone message sounds; None is zero, the enum's default value.
 */
namespace Obmevex.Util
{
    /// <summary>
    /// 手机端程序消息提示音
    /// </summary>
    public enum EnumMsgRing
    {
        None = 0,
        Money = 1,
        Msg = 2,
        OrderMsg = 3
    }
}
