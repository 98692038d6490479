using System;
using Obmevex.Util;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户角色明细表
    /// </summary>
    public interface CustomerRoleDetailIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerRoleDetailEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<object> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        CustomerRoleDetailEntity GetEntity(string keyValue);

        /// <summary>
        /// Predicate-based lookup returning every matching row. The expression must be
        /// translatable, and an empty result is possible.
        /// </summary>
        IEnumerable<CustomerRoleDetailEntity> GetEntitysByField(Expression<Func<CustomerRoleDetailEntity, bool>> expression);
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
        void SaveEntity(string keyValue, CustomerRoleDetailEntity entity);
        #endregion
    }
}
