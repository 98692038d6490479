/*
 * Declares the business-layer contract for CustomerClerkLinkEntity records. It has the standard
 * filtered, paged and by-key reads and delete and save by key. Its data-service region adds paged
 * and by-key reads that return the same entity type rather than separate response models.
 */
using System.Collections.Generic;
using Obmevex.Util;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:51
    /// 描 述：业务接口
    /// </summary>
    public interface ClientCustomerClerkLinkIBLL
    {
        #region 获取数据
        /// <summary>
        /// Returns every matching CustomerClerkLinkEntity for the query string, with no paging.
        /// </summary>
        IEnumerable<CustomerClerkLinkEntity> GetList(string queryJson);
        /// <summary>
        /// Paged counterpart of GetList, driven by the Pagination object and the same query string.
        /// </summary>
        IEnumerable<CustomerClerkLinkEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// Looks up one record by its string key.
        /// </summary>
        CustomerClerkLinkEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// Removes the record identified by the same key that GetEntity uses.
        /// </summary>
        void DeleteEntity(string keyValue);
        /// <summary>
        /// Saves the entity under the given key.
        /// </summary>
        void SaveEntity(string keyValue, CustomerClerkLinkEntity entity);
        #endregion

        #region +数据服务
        /// <summary>
        /// +获取导购拆线列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <param name="pagination">分页数据</param>
        /// <returns></returns>
        IEnumerable<CustomerClerkLinkEntity> GetWcfPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// +获取导购拆线详情
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        CustomerClerkLinkEntity GetWcfEntity(string keyValue);
        #endregion
    }
}
