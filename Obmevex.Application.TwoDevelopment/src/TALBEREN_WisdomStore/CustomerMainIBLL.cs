using System;
using Obmevex.Util;
using System.Collections.Generic;
using System.Linq.Expressions;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore {
    /// <summary>
    /// 租户客户表
    /// </summary>
    public interface CustomerMainIBLL {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerMainEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerMainEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        CustomerMainEntity GetEntity(string keyValue);
        /// <summary>
        /// Returns a single customer matching the predicate. The predicate is an expression tree,
        /// so it must be translatable by the data layer; arbitrary method calls inside it may not
        /// be.
        /// </summary>
        CustomerMainEntity GetEntityByField(Expression<Func<CustomerMainEntity, bool>> expression);
        /// <summary>
        /// 按照条件查询客户login ResCustomer
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        IEnumerable<ResCustomerLogin> GetResCustomer(string queryJson);

        /// <summary>
        /// Store account listing. Here pagination has no default, so callers must pass one
        /// explicitly, even though other list queries in this layer make it optional.
        /// </summary>
        IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResStoreAccountInfo> GetStoreAccountList(string queryJson, Pagination pagination);
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        void DeleteEntity(string keyValue);
        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="keyValue"></param>
        void ExamForm(string keyValue);
        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        void SaveEntity(string keyValue, CustomerMainEntity entity);
        #endregion
    }
}
