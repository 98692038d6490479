/*
 * Business-layer front for synchronized order plans. Each method hands its arguments to one
 * OrderPlanService instance and returns that service's task. Filtering, key generation, and
 * single, product-code and batch deletes all happen in the service.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：同步订单计划
    /// </summary>
    public class OrderPlanBLL : BLLBase, IOrderPlanBLL
    {
        private readonly OrderPlanService orderPlanService = new OrderPlanService();

        #region 获取数据
        public Task<IEnumerable<Dl_om_orderplanmanageEntity>> GetList(string queryJson)
        {
            return orderPlanService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_om_orderplanmanageEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return orderPlanService.GetPageList(pagination, queryJson);
        }
        public Task<Dl_om_orderplanmanageEntity> GetEntity(string keyValue)
        {
            return orderPlanService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await orderPlanService.Delete(keyValue);
        }
        public async Task<string> SaveEntity(string keyValue, Dl_om_orderplanmanageEntity dl_om_orderplanmanageEntity)
        {
            return await orderPlanService.SaveEntity(keyValue, dl_om_orderplanmanageEntity);
        }
        /// <summary>
        /// Removes every plan row with this product code, not just one.
        /// </summary>
        public async Task DeleteByProductCode(string ProductCode)
        {
            await orderPlanService.DeleteByProductCode(ProductCode);
        }
        /// <summary>
        /// The service deletes the whole list inside one transaction, so a failure on any entry
        /// leaves none of them deleted.
        /// </summary>
        public async Task DeleteInBatches(List<Dl_om_orderplanmanageEntity> ents)
        {
            await orderPlanService.DeleteInBatches(ents);
        }
        #endregion
    }
}
