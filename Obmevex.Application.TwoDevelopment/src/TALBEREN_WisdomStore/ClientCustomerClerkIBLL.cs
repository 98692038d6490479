using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:50
    /// 描 述：业务接口
    /// </summary>
    public interface ClientCustomerClerkIBLL
    {
        #region 获取数据

        IEnumerable<CustomerClerkEntity> GetList(string queryJson);
        /// <summary>
        /// Pagination is optional here, unlike GetPageList, which requires it.
        /// </summary>
        IEnumerable<CustomerClerkEntity> GetEntitiesByQuery(string queryJson, Pagination pagination = null);
        IEnumerable<CustomerClerkEntity> GetPageList(Pagination pagination, string queryJson);
        CustomerClerkEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// Delete returns a TData result, so callers must read the outcome instead of relying on an
        /// exception.
        /// </summary>
        TData DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, CustomerClerkEntity entity);
        /// <summary>
        /// Sets the review state of a clerk by key. ExamFlag is passed as an int and returned as a
        /// TData result.
        /// </summary>
        TData ExamForm(string keyValue, int ExamFlag);
        #endregion

        #region +数据服务
        /// <summary>
        /// +获取导购列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <param name="pagination">分页数据</param>
        /// <returns></returns>
        IEnumerable<ResCustomerClerkModel> GetWcfPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// +获取导购信息
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        ResCustomerClerkModel GetWcfEntity(string keyValue);
        /// <summary>
        /// 保存导购信息
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="entity"></param>
        void SaveWcfEntity(string keyValue, CustomerClerkEntity entity);

        /// <summary>
        /// 获取导购数量
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        int GetWcfCustomerClerkNums(string queryJson);
        /// <summary>
        /// 获取导购统计数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        ResClerkStatisticalModel GetClerkStatisticalModel(string queryJson);
        /// <summary>
        /// 获取推广码统计列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        List<ResClerkStatisticalModel> GetCustomerStatisticalList(string queryJson);
        /// <summary>
        ///获取审核中统计列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        List<ResClerkStatisticalModel> GetPendingStatisticalModel(string queryJson);
        #endregion
    }
}
