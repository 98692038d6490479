/*
 * Declares the asynchronous contract for Dl_bm_warehouseinfoEntity records. The regions group the
 * list, page and get members apart from the delete and save members.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：仓库管理业务处理
    public interface IWarehousemanageBLL : IBLL
    {
        #region App获取数据
        Task<System.Collections.Generic.IEnumerable<Dl_bm_warehouseinfoEntity>> GetList(string queryJson);
        /// <summary>
        /// Takes a Pagination object along with the queryJson filter.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_bm_warehouseinfoEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_bm_warehouseinfoEntity> GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// Removes the warehouse record identified by the string key.
        /// </summary>
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_bm_warehouseinfoEntity dl_bm_warehouseinfoEntity);
        #endregion
    }
}
