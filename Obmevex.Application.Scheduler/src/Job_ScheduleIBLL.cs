using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.Scheduler
{
    /// <summary>
    /// Job_ScheduleIBLL 
    /// 日 期：2018-06-14 14:52
    /// </summary>
    public interface Job_ScheduleIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        IEnumerable<Job_ScheduleEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        List<Job_ScheduleEntity> GetList(string queryJson);
        /// <summary>
        /// 获取实体数据 
        /// </summary>
        /// <param name="keyValue">主键值</param> 
        /// <returns></returns>
        Job_ScheduleEntity GetJob_ScheduleEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">实体主键id</param>
        void DeleteEntity(string keyValue);
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体数据</param>
        void SaveEntity(string keyValue, Job_ScheduleEntity entity);
        #endregion
    }
}
