/*
 * Declares async access to Dl_cm_technologymaterialinfoEntity records. It provides the usual list,
 * page, get, delete and save members, and a second filtered query takes the same queryJson input.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：工艺用料表（工序所需物料表）业务处理层
    public interface ITechnologyMaterialInfoBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_cm_technologymaterialinfoEntity>> GetList(string queryJson);
        /// <summary>
        /// Adds a Pagination argument to the queryJson filter.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_cm_technologymaterialinfoEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_cm_technologymaterialinfoEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_cm_technologymaterialinfoEntity dl_cm_technologymaterialinfoEntity);

        /// <summary>
        /// Has the same signature as GetList but is declared as a separate query, so the two may
        /// interpret queryJson differently.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_cm_technologymaterialinfoEntity>> GetListByConditions(string queryJson);
    }
}
