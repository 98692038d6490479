using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;
using evtelio.autofac.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 描 述：联机报警
    /// </summary>
    public interface IOnlineMonitorBLL : IBLL
    {
        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_online_alarmmonitorEntity>> GetList(string queryJson);
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param> 
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_online_alarmmonitorEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task<Dl_online_alarmmonitorEntity> GetEntity(string keyValue);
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
        /// <param name="dl_online_alarmmonitorEntity">联机仿线 报警实体</param>
        Task<string> SaveEntity(string keyValue, Dl_online_alarmmonitorEntity dl_online_alarmmonitorEntity);

        /// <summary>
        /// 如果不存在则插入 否则不插入
        /// </summary>
        /// <param name="dl_online_alarmmonitorEntity">联机仿线 报警实体</param>
        Task<int> InsertIfNotExists(Dl_online_alarmmonitorEntity dl_online_alarmmonitorEntity);

        /// <summary>
        /// 报警时间插入
        /// </summary>
        /// <param name="alarmName">报警名称</param>
        /// <param name="finishTime">完成时间</param>
        Task<int> UpdateIfExists(string alarmName, System.DateTime finishTime);
        #endregion
    }
}
