/*
 * Declares the business-layer contract for customer admin records. It has entity-level list,
 * paged, by-key and query-string lookups, and its delete and save calls sit inside the read
 * region. A data-service region returns ResCustomerModel lists built from request models such as
 * ReqPlusOrderList and ReqCustomerAdminModel.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:50
    /// 描 述：业务接口
    /// </summary>
    public interface ClientCustomerAdminMainIBLL
    {
        #region 获取数据
        IEnumerable<CustomerAdminMainEntity> GetList(string queryJson);
        IEnumerable<CustomerAdminMainEntity> GetPageList(Pagination pagination, string queryJson);
        CustomerAdminMainEntity GetEntity(string keyValue);
        /// <summary>
        /// Although placed in the read region, this and SaveEntity change data and take the same
        /// string key as GetEntity.
        /// </summary>
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, CustomerAdminMainEntity entity);
        /// <summary>
        /// Returns one entity matched by a query string rather than by key.
        /// </summary>
        CustomerAdminMainEntity GetEntityByQuery(string queryjson);
        #endregion

        #region 数据服务
        /// <summary>
        /// +获取账户订单记录
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="pagination">分页数据</param>
        /// <returns></returns>
        List<ResCustomerModel> GetStatisticOrderList(ReqPlusOrderList data, Pagination pagination = null);

        /// <summary>
        /// +获取账户顾客记录
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="pagination">分页数据</param>
        /// <returns></returns>
        List<ResCustomerModel> GetStatisticConsumerList(ReqCustomerAdminModel data, Pagination pagination = null);
        #endregion
    }
}
