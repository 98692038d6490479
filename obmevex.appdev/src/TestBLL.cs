/*
 * Implements ITestBLL by passing every call straight to one TestService instance. The calls cover
 * listing and paging parent rows, child rows by parent id, fetching one entity, deleting, and
 * saving a parent together with its child list. No checks or changes are added here, so each
 * method behaves exactly as the matching TestService method does.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：XXXX
    /// </summary>
    public class TestBLL : BLLBase, ITestBLL
    {
        /// <summary>
        /// 服务类
        /// </summary>
        private TestService testService = new TestService();

        /// <summary>
        /// 获取SeData.DCHI
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public async Task<IEnumerable<F_parentEntity>> GetList(string queryJson)
        {
            return await testService.GetList( queryJson);
        }
  
        /// <summary>
        /// 获取SeData.DCHI
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public Task<IEnumerable<F_parentEntity>> GetPageList(Pagination pagination,string queryJson)
        {
            return testService.GetPageList(pagination,queryJson);
        }
        /// <summary>
        /// Passes the parent id through unchanged; its matching against child rows happens in
        /// TestService.
        /// </summary>
        public Task<IEnumerable<F_childrenEntity>> GetF_childrenList(string f_parentId)
        {
            return testService.GetF_childrenList(f_parentId);
        }
        public Task<F_parentEntity> GetEntity(string keyValue)
        {
            return testService.GetEntity(keyValue);
        }
        /// <summary>
        /// 删除SeData.DCHI
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
           await testService.Delete(keyValue);
        }
        /// <summary>
        /// The parent entity and its child list reach the service in a single call, and the
        /// returned string is whatever TestService.SaveEntity produces.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, F_parentEntity f_parentEntity, IEnumerable<F_childrenEntity> f_childrenList)
        {
            return await testService.SaveEntity(keyValue, f_parentEntity, f_childrenList);
        }
    }
}
