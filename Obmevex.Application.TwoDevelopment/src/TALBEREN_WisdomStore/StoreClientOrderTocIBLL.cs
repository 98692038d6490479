/*
 * Declares the contract for ClientOrderTocEntity orders and their ClientOrderEntryTocEntity lines.
 * It covers key-based get, save and delete, JSON-filtered and paged queries, order creation and
 * enabling, lookups scoped by a user id, and a batch save of orders with entries. The interface
 * holds no state, so the implementing class decides how these calls combine.
 */
using Obmevex.Util;
using System.Collections.Generic;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore {
    /// <summary>
    /// 租户客户订单
    /// </summary>
    public interface StoreClientOrderTocIBLL {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ClientOrderTocEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ClientOrderTocEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        ClientOrderTocEntity GetEntity(string keyValue);

        /// <summary>
        /// These two queries default Pagination to null and can be called without paging arguments,
        /// while the next two require one.
        /// </summary>
        IEnumerable<ClientOrderTocEntity> GetStoreOrderTocTransfList(string queryJson, Pagination pagination=null);
        IEnumerable<ClientOrderTocEntity> GetClientOrderTocEntityList(string queryJson, Pagination pagination = null);
        /// <summary>
        /// Unlike its neighbours, this query returns entry entities, not order entities.
        /// </summary>
        IEnumerable<ClientOrderEntryTocEntity> GetClientOrderEntryTocEntityList(string queryJson, Pagination pagination);
        IEnumerable<ClientOrderTocEntity> GetStoreOrderTocEntityList(string queryJson, Pagination pagination);
        #endregion

        /// <summary>
        /// Takes one order plus three optional lists, each defaulting to null, so a caller may pass
        /// the order alone. The entry, barcode and cart-id lists are separate arguments, not fields
        /// on the order.
        /// </summary>
        void AddOrder(ClientOrderTocEntity clientOrderTocEntity, List<ClientOrderEntryTocEntity> list = null, List<string> barcodes = null, List<string> cartIds = null);

        /// <summary>
        /// Takes the order plus an optional customer, barcode list and entry list, each defaulting
        /// to null.
        /// </summary>
        void EnabledOrder(ClientOrderTocEntity orderEntity, CustomerMainEntity customer = null, List<string> barcodes = null, List<ClientOrderEntryTocEntity> clientOrderEntryTocEntities = null);

        /// <summary>
        /// Both lookups take a UserId alongside the order id and an optional UniqueId that defaults
        /// to null. GetOrders accepts a list of ids and returns a sequence.
        /// </summary>
        ClientOrderTocEntity GetOrder(string OrderId, string UserId, string UniqueId = null);

        IEnumerable<ClientOrderTocEntity> GetOrders(List<string> orderIds, string UserId, string UniqueId = null);

        #region 提交数据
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
        void SaveEntity(string keyValue, ClientOrderTocEntity entity);
        /// <summary>
        /// 保存入库总单和明细(批量保存)
        /// </summary>
        void SaveBatchStoreOrderToc(List<ClientOrderTocEntity> clientOrders, List<ClientOrderEntryTocEntity> clientOrderEntries = null, bool isInsert = false);
        #endregion

        /// <summary>
        /// 获取订单列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        IEnumerable<ClientOrderTocEntity> GetOrderList(ReqPlusOrderList data, Pagination pagination, List<string> OrderIds);

        /// <summary>
        /// 根据条件获取订单数量
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        int GetOrderConditionNum(ReqOrderListCondition data);

        /// <summary>
        /// 获取有效订单详情
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        IEnumerable<ResGetValidOrderDetails> GetValidOrderDetails(string queryJson, Pagination pagination);
    }
}
