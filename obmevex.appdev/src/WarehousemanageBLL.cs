/*
 * Implements IWarehousemanageBLL for warehouse records by handing each call straight to one
 * WarehousemanageService created with the object and returning what it yields. Filtering, paging
 * and key rules are therefore defined entirely by that service.
 */
using Dapper;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using obmevex.application;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：业务类:仓库维护
    /// </summary>
    public class WarehousemanageBLL : BLLBase, IWarehousemanageBLL
    {
        /// <summary>
        /// Kept for the BLL's lifetime and shared by all its methods.
        /// </summary>
        private readonly WarehousemanageService warehousemanageService = new WarehousemanageService();

        #region 获取数据

        public async Task<IEnumerable<Dl_bm_warehouseinfoEntity>> GetList(string queryJson)
        {
            return await warehousemanageService.GetList(queryJson);
        }

        public async Task<IEnumerable<Dl_bm_warehouseinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await warehousemanageService.GetPageList(pagination, queryJson);
        }

        public async Task<Dl_bm_warehouseinfoEntity> GetEntity(string keyValue)
        {
            return await warehousemanageService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据

        public async Task Delete(string keyValue)
        {
            await warehousemanageService.Delete(keyValue);
        }

        /// <summary>
        /// An empty keyValue leads to an insert in the service and a non-empty one to an update of
        /// that key; the id used comes back.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_bm_warehouseinfoEntity dl_bm_warehouseinfoEntity)
        {
            return await warehousemanageService.SaveEntity(keyValue, dl_bm_warehouseinfoEntity);
        }
        #endregion
    }
}
