using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;
using evtelio.autofac.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 描 述：同步订单计划
    /// </summary>
    public interface IOrderPlanBLL : IBLL
    {
        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_om_orderplanmanageEntity>> GetList(string queryJson);
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param> 
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_om_orderplanmanageEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task<Dl_om_orderplanmanageEntity> GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task Delete(string keyValue);

        /// <summary>
        /// Removes plans by ProductCode rather than the OrderPlanId key; the entity does not make
        /// ProductCode unique, so more than one plan may match.
        /// </summary>
        Task DeleteByProductCode(string ProductCode);
        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_om_orderplanmanageEntity">同步订单计划实体</param>
        Task<string> SaveEntity(string keyValue, Dl_om_orderplanmanageEntity dl_om_orderplanmanageEntity);

        /// <summary>
        /// 批量删除实体
        /// </summary>
        /// <param name="ents">实体列表</param>
        Task DeleteInBatches(List<Dl_om_orderplanmanageEntity> ents);

        #endregion
    }
}
