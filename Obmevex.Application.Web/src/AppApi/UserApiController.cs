/*
 * Returns user records to callers that pass both the login check and the token check, and maps any
 * exception to a Fail response with the exception message. The single-user action looks a user up
 * by ID, while the list action loads all users and filters them in memory.
 */
using Obmevex.Application.Organization;
using Obmevex.Util;
using System;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 人员管理
    /// </summary>
    [RoutePrefix("api/UserApi")]
    [HandlerApiLogin(FilterMode.Enforce)]
    [TokenAuthorize]
    public class UserApiController : WebApiControllerBase
    {

        UserIBLL userIBLL = new UserBLL();

        /// <summary>
        /// 通过用户ID获取实体类
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(UserEntity))]
        public IHttpActionResult GetUserEntity(string userId)
        {
            try
            {
                var entity = userIBLL.GetEntityByUserId(userId);
                return Success(entity);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 获取人员列表
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetList()
        {
            try
            {
                var list = userIBLL.GetAllList();
                // Users whose F_CompanyId is null or empty are dropped. For example, three loaded
                // users with one lacking a company yield a list of two.
                list = list.Where(x => !string.IsNullOrEmpty(x.F_CompanyId)).ToList();
                return Success(list);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }



    }
}
