namespace Obmevex.Application.Base.AuthorizeModule
{
    /// <summary>
    /// 描 述：数据权限
    /// </summary>
    public interface DataAuthorizeIBLL
    {
        /// <summary>
        /// 为本次请求设置数据权限条件
        /// </summary>
        void SetWhereSql();
    }
}
