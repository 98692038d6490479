/*
 * Declares an asynchronous parent-child contract: F_parentEntity records are listed, paged,
 * fetched and deleted. Each parent is saved together with its F_childrenEntity list, and children
 * are read separately by parent id.
 */
using evtelio.autofac.extension;
using System.Threading.Tasks;
using System.Collections.Generic;
using obmevex.util;

namespace obmevex.iappdev
{
    ////描    述：Test业务处理层
    public interface ITestBLL : IBLL
    {
        Task<IEnumerable<F_parentEntity>> GetList(string queryJson);
        Task<IEnumerable<F_parentEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// Selects child rows by the f_parentId string rather than by a queryJson filter.
        /// </summary>
        Task<IEnumerable<F_childrenEntity>> GetF_childrenList(string f_parentId);
        Task<F_parentEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        /// <summary>
        /// Takes the parent and its whole child list, so both are written in one call.
        /// </summary>
        Task<string> SaveEntity(string keyValue, F_parentEntity f_parentEntity, IEnumerable<F_childrenEntity> f_childrenList);
    }
}
