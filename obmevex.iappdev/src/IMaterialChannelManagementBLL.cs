using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;
using evtelio.autofac.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 描 述：物料通道管理
    /// </summary>
    public interface IMaterialChannelManagementBLL : IBLL
    {
        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_mm_onlinematerialchannelEntity>> GetList(string queryJson);
        /// <summary>
        /// Takes the same queryJson and returns the same type as GetList, so the signature alone
        /// does not say how the two results differ.
        /// </summary>
        Task<IEnumerable<Dl_mm_onlinematerialchannelEntity>> GetList1(string queryJson);
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param> 
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_mm_onlinematerialchannelEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task<Dl_mm_onlinematerialchannelEntity> GetEntity(string keyValue);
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
        /// <param name="dl_mm_onlinematerialchannelEntity">物料通道管理实体</param>
        Task<string> SaveEntity(string keyValue, Dl_mm_onlinematerialchannelEntity dl_mm_onlinematerialchannelEntity);
        #endregion
    }
}
