using System;
using Obmevex.Util;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户/机器绑定表
    /// </summary>
    public interface CustomerMachineLinkIBLL
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerMachineLinkEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerMachineLinkEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        CustomerMachineLinkEntity GetEntity(string keyValue);
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        IEnumerable<CustomerMachineLinkEntity> GetEntitysByField(Expression<Func<CustomerMachineLinkEntity, bool>> expression);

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
        void SaveEntity(string keyValue, CustomerMachineLinkEntity entity);
    }
}
