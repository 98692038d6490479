using Obmevex.Util;
using System.Collections.Generic;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using System.Data.SqlClient;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户订单
    /// </summary>
    public interface StoreClientOrderIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ClientOrderEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ClientOrderEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        ClientOrderEntity GetEntity(string keyValue);
        /// <summary>
        /// Orders for a client with required pagination. Use GetEntitiesByQuery for an unpaged
        /// read.
        /// </summary>
        IEnumerable<ClientOrderEntity> GetClientOrderEntityList(string queryJson, Pagination pagination);
        /// <summary>
        /// Returns order entry lines, not order heads, under the same queryJson and pagination
        /// convention as GetClientOrderEntityList.
        /// </summary>
        IEnumerable<ClientOrderEntryEntity> GetClientOrderEntryEntityList(string queryJson, Pagination pagination);
        /// <summary>
        /// Count of store orders matching queryJson. The result is an int.
        /// </summary>
        int GetStoreOrderNum(string queryJson);
        /// <summary>
        /// Unpaged order heads filtered by queryJson.
        /// </summary>
        IEnumerable<ClientOrderEntity> GetEntitiesByQuery(string queryJson);
        #endregion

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
        void SaveEntity(string keyValue, ClientOrderEntity entity);
        #endregion
    }
}
