using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;
using evtelio.autofac.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 描 述：单机仿线 历史报警
    /// </summary>
    public interface IHisAlarmMonitorBLL : IBLL
    {
        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_offline_alarmmonitorEntity>> GetList(string queryJson);
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param> 
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_offline_alarmmonitorEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task<Dl_offline_alarmmonitorEntity> GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task Delete(string keyValue);
        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_offline_alarmmonitorEntity">单机仿线 历史报警实体</param>
        Task<string> SaveEntity(string keyValue, Dl_offline_alarmmonitorEntity dl_offline_alarmmonitorEntity);
        
        /// <summary>
        /// 根据报警名称在历史表中找，如果找到则报警完成
        /// </summary>
        /// <param name="alarmName">报警名称</param>
        /// <returns>1有报警且已结束；0没有报警</returns>
        Task<int> UpdateIfExists(string alarmName);

        /// <summary>
        /// 报警清除
        /// </summary>
        Task Remove();
        #endregion
    }
}
