using Obmevex.Util;
using System.Collections.Generic;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户活动表
    /// </summary>
    public interface StoreActivityCenterIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ActivityCenterEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ActivityCenterEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        ActivityCenterEntity GetEntity(string keyValue);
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
        void SaveEntity(string keyValue, ActivityCenterEntity entity);
        /// <summary>
        /// Active-centre list in service model shape. Pagination is required here.
        /// </summary>
        IEnumerable<ResActiveCenterModel> GetActiveCenterPageList(string queryJson, Pagination pagination);
        /// <summary>
        /// Updates several activities in one call. Whether the rows are written together is up to
        /// the implementation, and an empty list is allowed by the signature.
        /// </summary>
        void UpdateBatch(List<ActivityCenterEntity> activityCenterEntities);
        #endregion
    }
}
