/*
 * Declares a contract, with no logic of its own, for reading and writing ConsumerTagMainEntity
 * records by string key, and for queries that return result models from the WisdomStoreWcfService
 * entity namespace. Queries take a JSON filter string, and the paged variants also take a
 * Pagination. How filters and paging are applied is left to the implementing class.
 */
using Obmevex.Util;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户标签表
    /// </summary>
    public interface ConsumerTagMainIBLL
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ConsumerTagMainEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ConsumerTagMainEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        ConsumerTagMainEntity GetEntity(string keyValue);
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        void DeleteEntity(string keyValue);
        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        void SaveEntity(string keyValue, ConsumerTagMainEntity entity);

        #region 获取数据
        /// <summary>
        /// Each of these queries takes the filter first and the Pagination second, with Pagination
        /// defaulting to null. That is the reverse of the order GetPageList uses above, so check
        /// the argument order when switching between them.
        /// </summary>
        IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResConsumerTagMain> GetTagMainPageList(string queryJson, Pagination pagination = null);
        IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResConsumerTagMainList> GetTagPageList(string queryJson, Pagination pagination = null);
        IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResConsumerMainModel> GetConsumerMainPageList(string queryJson, Pagination pagination = null);
        IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResConsumerMainModel> GetConsumerNoTagPageList(string queryJson, Pagination pagination = null);
        IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResConsumerMainModel> GetConsumerNoTagSortList(string queryJson, Pagination pagination = null);
        IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResConsumerMainModel> GetClerkConsumerLinkPageList(string queryJson, Pagination pagination = null);
        /// <summary>
        /// Returns a single statistics model rather than a sequence, though it takes the same
        /// filter and optional Pagination as the list queries.
        /// </summary>
        TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResStatisticConsumerModel GetStatisticConsumerModel(string queryJson, Pagination pagination = null);
        /// <summary>
        /// Takes one main entity plus a list of strings for the details, so callers pass the
        /// details as plain strings rather than as entities.
        /// </summary>
        void SaveBatch(ConsumerTagMainEntity entity, List<string> tagDetailEntities);
        /// <summary>
        /// Removal here takes a single request model instead of a string key, unlike DeleteEntity.
        /// </summary>
        void RemoveBatch(TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ReqConsumerTagMainModel data);
        #endregion
    }
}
