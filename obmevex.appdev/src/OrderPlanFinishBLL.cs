/*
 * Business-layer wrapper for finished work order report rows. Each method forwards to a single
 * OrderPlanFinishService instance created with this object and returns its result unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using obmevex.iappdev;
using obmevex.util;

namespace obmevex.appdev
{
     /// <summary>
    /// 创建时间：2019.09.18 15:31
    /// 描 述：完工工单报表
    /// </summary>
    public class OrderPlanFinishBLL : obmevex.application.BLLBase, IOrderPlanFinishBLL
    {
        /// <summary>
        /// The one service instance that every method below uses.
        /// </summary>
        private readonly OrderPlanFinishService orderPlanFinishService = new OrderPlanFinishService();

        #region 获取数据
        /// <summary>
        /// The query methods return the service's tasks directly; the JSON filter format is handled
        /// there.
        /// </summary>
        public Task<IEnumerable<Dl_om_orderplanfinishEntity>> GetList(string queryJson)
        {
            return orderPlanFinishService.GetList(queryJson);
        }

        public Task<IEnumerable<Dl_om_orderplanfinishEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return orderPlanFinishService.GetPageList(pagination, queryJson);
        }

        public Task<Dl_om_orderplanfinishEntity> GetEntity(string keyValue)
        {
            return orderPlanFinishService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await orderPlanFinishService.Delete(keyValue);
        }
        /// <summary>
        /// Insert or update is decided by the service, depending on whether keyValue is empty.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_om_orderplanfinishEntity dl_om_orderplanfinishEntity)
        {
            return await orderPlanFinishService.SaveEntity(keyValue, dl_om_orderplanfinishEntity);
        }
        #endregion
        #region 后台任务
        #endregion

    }
}
