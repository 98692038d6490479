using Obmevex.Util;
using System.Collections.Generic;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户端服务表
    /// </summary>
    public interface CustomerServiceIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerServiceEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerServiceEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        CustomerServiceEntity GetEntity(string keyValue);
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
        void SaveEntity(string keyValue, CustomerServiceEntity entity);
        #endregion
    }
}
