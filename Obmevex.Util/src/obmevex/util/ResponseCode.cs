/*
 * Response status codes numbered like HTTP statuses.
 */
namespace Obmevex.Util
{
    public enum ResponseCode
    {
        success = 200,
        fail = 400,
        exception = 500,
        nologin = 410,
        /// <summary>
        /// Alias of nologin, 410.
        /// </summary>
        登录状态异常 = nologin
    }
}
