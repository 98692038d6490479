/*
 * Business-layer wrapper for production work orders. Each method forwards to a single
 * OrderPlanRunningService instance created with this object and returns its result unchanged;
 * besides the usual query and save calls it also offers deletion by product code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;

namespace obmevex.appdev
{
     /// <summary>
    /// 创建时间：2019.09.18 12:02
    /// 描 述：生产工单
    /// </summary>
    public class OrderPlanRunningBLL : obmevex.application.BLLBase, IOrderPlanRunningBLL
    {
        /// <summary>
        /// Created with the BLL object and shared by all of its methods.
        /// </summary>
        private readonly OrderPlanRunningService orderPlanRunningService = new OrderPlanRunningService();

        #region 获取数据
        /// <summary>
        /// Filtering and paging by the JSON query string are done in the service.
        /// </summary>
        public Task<IEnumerable<Dl_om_orderplanrunningEntity>> GetList(string queryJson)
        {
            return orderPlanRunningService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_om_orderplanrunningEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return orderPlanRunningService.GetPageList(pagination, queryJson);
        }

        public Task<Dl_om_orderplanrunningEntity> GetEntity(string keyValue)
        {
            return orderPlanRunningService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await orderPlanRunningService.Delete(keyValue);
        }
        /// <summary>
        /// Deletion is done by the service; this method only awaits it.
        /// </summary>
        public async Task DeleteByProductCode(string ProductCode)
        {
            await orderPlanRunningService.DeleteByProductCode(ProductCode);
        }
        /// <summary>
        /// The service decides between insert and update and returns the key it used.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_om_orderplanrunningEntity dl_om_orderplanrunningEntity)
        {
            return await orderPlanRunningService.SaveEntity(keyValue, dl_om_orderplanrunningEntity);
        }
        #endregion
        #region 后台任务
        #endregion
    }
}
