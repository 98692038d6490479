/*
 * Declares the business-layer contract for consumer records. It pairs entity-level reads and
 * writes with a data-service region that returns response models such as ResConsumerMainModel and
 * ResClerkConsumerModel. Several of those data-service queries take an optional Pagination that
 * defaults to null. A single entity can be looked up by key, by typed predicate or by query
 * string.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-04-02 11:04
    /// 描 述：业务接口
    /// </summary>
    public interface ClientConsumerMainIBLL
    {
        #region 获取数据
        IEnumerable<ClientConsumerMainEntity> GetList(string queryJson);
        IEnumerable<ClientConsumerMainEntity> GetPageList(Pagination pagination, string queryJson);
        ClientConsumerMainEntity GetEntity(string keyValue);
        /// <summary>
        /// Filters with a typed lambda over ClientConsumerMainEntity and returns one entity, not a
        /// sequence.
        /// </summary>
        ClientConsumerMainEntity GetEntitysByField(Expression<Func<ClientConsumerMainEntity, bool>> expression);
        /// <summary>
        /// Same result type as GetEntity, but the entity is chosen by a query string instead of a
        /// key.
        /// </summary>
        ClientConsumerMainEntity GetEntityByQuery(string queryJson);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,ClientConsumerMainEntity entity);
        /// <summary>
        /// Has the same signature as SaveEntity, so callers pick between the two by name only.
        /// </summary>
        void WcfSaveEntity(string keyValue, ClientConsumerMainEntity entity);

        #endregion

        #region 数据服务
        /// <summary>
        /// 获取顾客列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <param name="pagination">分页数据</param>
        /// <returns></returns>
        IEnumerable<ResConsumerMainModel> GetConsumerPageList(string queryJson, Pagination pagination = null);

        /// <summary>
        /// Returns a count as an int for the query string, rather than the records themselves.
        /// </summary>
        int GetConsumerShareNum(string queryJson);

        /// <summary>
        /// 共享顾客
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        IEnumerable<ResConsumerMainModel> GetConsumerShareList(string queryJson, Pagination pagination = null);
        /// <summary>
        /// 获取导购顾客信息
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        ResClerkConsumerModel GetResClerkConsumerModel(string queryJson);
        /// <summary>
        /// List form of GetResClerkConsumerModel, taking the same query string.
        /// </summary>
        List<ResClerkConsumerModel> GetResClerkConsumerList(string queryJson);

        #endregion
    }
}
