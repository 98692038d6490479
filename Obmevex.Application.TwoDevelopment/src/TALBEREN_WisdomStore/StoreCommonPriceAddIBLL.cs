using System;
using Obmevex.Util;
using System.Collections.Generic;
using System.Linq.Expressions;
using Obmevex.DataBase.Repository;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户金料、饰金增加费用
    /// </summary>
    public interface StoreCommonPriceAddIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CommonPriceAddEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CommonPriceAddEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        CommonPriceAddEntity GetEntity(string keyValue);
        /// <summary>
        /// 租户客户金料、饰金增加费用（金额和费率加价）
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        IEnumerable<CommonPriceAddEntity> GetEntitysByField(Expression<Func<CommonPriceAddEntity, bool>> expression);

        /// <summary>
        /// Gold and ornament surcharge rows in service model shape, unpaged and filtered by
        /// queryJson. Use GetEntitysByField for predicate lookups.
        /// </summary>
        IEnumerable<ResCommonPriceAddEntity> GetResCommonPriceAddList(string queryJson);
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
        void SaveEntity(string keyValue, CommonPriceAddEntity entity);
        #endregion
    }
}
