/*
 * Gives the order layer its reads, deletion and saving by forwarding each call to one OrderService
 * created with the object. It follows the invoice pattern, but it can also read an order's product
 * lines and save an order together with its list of product entities in one call.
 */
using evtelio.autofac.extension;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    public class OrderBLL : BLLBase, IOrderBLL
    {
        /// <summary>
        /// Created with `new` and shared by every method of this instance.
        /// </summary>
        private readonly OrderService orderService = new OrderService();

        #region 实现获取数据
        public Task<IEnumerable<Lr_crm_orderEntity>> GetList(string queryJson)
        {
            return orderService.GetList(queryJson);
        }
        public Task<IEnumerable<Lr_crm_orderEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return orderService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// Passes f_OrderId through unchanged; how product lines are matched to the order is
        /// decided by OrderService.
        /// </summary>
        public Task<IEnumerable<Lr_crm_orderproductEntity>> GetLr_crm_orderproductList(string f_OrderId)
        {
            return orderService.GetLr_crm_orderproductList(f_OrderId);
        }
        public Task<Lr_crm_orderEntity> GetEntity(string keyValue)
        {
            return orderService.GetEntity(keyValue);
        }
        #endregion

        #region 实现添加修改
        public async Task Delete(string keyValue)
        {
            await orderService.Delete(keyValue);
        }
        /// <summary>
        /// Hands the order entity and its product list to the service together, and returns the
        /// string the service gives back.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Lr_crm_orderEntity lr_crm_orderEntity, IEnumerable<Lr_crm_orderproductEntity> lr_crm_orderproductList)
        {
            return await orderService.SaveEntity(keyValue, lr_crm_orderEntity, lr_crm_orderproductList);
        }
        #endregion
    }
}
