using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;
using evtelio.autofac.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 描 述：下线物料信息
    /// </summary>
    public interface IOffMaterialInfoBLL : IBLL
    {
        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_mm_offmaterialinfoEntity>> GetList(string queryJson);
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param> 
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_mm_offmaterialinfoEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task<Dl_mm_offmaterialinfoEntity> GetEntity(string keyValue);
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
        /// <param name="dl_mm_offmaterialinfoEntity">下线物料信息实体</param>
        Task<string> SaveEntity(string keyValue, Dl_mm_offmaterialinfoEntity dl_mm_offmaterialinfoEntity);
        #endregion
    }
}
