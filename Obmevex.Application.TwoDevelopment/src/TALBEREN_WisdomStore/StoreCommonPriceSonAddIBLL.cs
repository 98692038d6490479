using System;
using Obmevex.Util;
using System.Collections.Generic;
using System.Linq.Expressions;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户饰金价格踢价
    /// </summary>
    public interface StoreCommonPriceSonAddIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CommonPriceSonAddEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CommonPriceSonAddEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        CommonPriceSonAddEntity GetEntity(string keyValue);
        /// <summary>
        /// 获取饰金价格删除
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        IEnumerable<CommonPriceSonAddEntity> GetEntitysByField(Expression<Func<CommonPriceSonAddEntity, bool>> expression);

        /// <summary>
        /// Ornament gold price-adjustment rows in service model shape, unpaged and filtered by
        /// queryJson. Use GetEntitysByField for predicate lookups.
        /// </summary>
        IEnumerable<ResCommonPriceSonAddEntity> GetResCommonPriceSonAddList(string queryJson);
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
        void SaveEntity(string keyValue, CommonPriceSonAddEntity entity);
        #endregion
    }
}
