using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 客户加价限制表
    /// </summary>
    public interface StoreClientAddPriceIBLL
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ClientAddPriceEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ClientAddPriceEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        ClientAddPriceEntity GetEntity(string keyValue);
        /// <summary>
        /// 获取加价限制表数据
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        IEnumerable<ClientAddPriceEntity> GetEntitysByField(Expression<Func<ClientAddPriceEntity, bool>> expression);
        /// <summary>
        /// 获取加价限制表数据
        /// </summary>
        /// <returns></returns>
        IEnumerable<ResClientAddPriceEntity> GetResAddPriceList(string queryJson, Pagination pagination = null);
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
        void SaveEntity(string keyValue, ClientAddPriceEntity entity);
    }
}
