/*
 * Business-layer front for order traces, the per-product production records. Every method forwards
 * to one OrderPlanTraceService instance and returns that service's result without adding logic.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：订单跟踪（产品生产轨迹）
    /// </summary>
    public class OrderPlanTraceBLL : BLLBase, IOrderPlanTraceBLL
    {
        private readonly OrderPlanTraceService orderPlanTraceService = new OrderPlanTraceService();

        #region 获取数据
        public Task<IEnumerable<Dl_om_ordertraceEntity>> GetList(string queryJson)
        {
            return orderPlanTraceService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_om_ordertraceEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return orderPlanTraceService.GetPageList(pagination, queryJson);
        }
        public Task<Dl_om_ordertraceEntity> GetEntity(string keyValue)
        {
            return orderPlanTraceService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        /// <summary>
        /// Deletes the trace row whose ProductId equals keyValue; the service issues the delete.
        /// </summary>
        public async Task Delete(string keyValue)
        {
            await orderPlanTraceService.Delete(keyValue);
        }
        /// <summary>
        /// Returns the ProductId the service saved under: keyValue for an update, otherwise the
        /// entity's own id or a new GUID string.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_om_ordertraceEntity dl_om_ordertraceEntity)
        {
            return await orderPlanTraceService.SaveEntity(keyValue, dl_om_ordertraceEntity);
        }
        #endregion
    }
}
