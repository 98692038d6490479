using Obmevex.Util;
using System.Collections.Generic;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户使用API日志表
    /// </summary>
    public interface CustomerApiLogIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerApiLogEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerApiLogEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        CustomerApiLogEntity GetEntity(string keyValue);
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
        void SaveEntity(string keyValue, CustomerApiLogEntity entity);
        #endregion
        /// <summary>
        /// Analysis query keyed by a browse-product request object instead of queryJson. It is the
        /// only non-CRUD member of this interface, and pagination is optional.
        /// </summary>
        IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResCustomerAnalysisModel> GetCustomerAnalysis(TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ReqBrowseProduct data, Pagination pagination = null);
    }
}
