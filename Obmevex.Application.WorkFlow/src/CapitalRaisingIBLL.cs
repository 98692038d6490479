using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.WorkFlow
{
    /// <summary>
    /// 描 述：不同专业申报表
    /// </summary>
    public interface CapitalRaisingIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取不同专业申报表列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        IEnumerable<SELREREX_BIMCD_CapitalRaisingEntity> GetList(string queryJson);
        /// <summary>
        /// 获取不同专业申报表分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        IEnumerable<SELREREX_BIMCD_CapitalRaisingEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取不同专业申报表实体
        /// </summary>
        /// <param name="keyValue">key值</param>
        /// <returns></returns>
        SELREREX_BIMCD_CapitalRaisingEntity GetEntity(string keyValue);

        /// <summary>
        /// Loads a record by workflow instance id, together with the project, the model path and
        /// whether the workflow has finished; it returns null when no record matches.
        /// </summary>
        SELREREX_BIMCD_CapitalRaisingEntity GetEntityByProcessId(string processId);

        /// <summary>
        /// Lists the records still under an unfinished, enabled workflow for this discipline code
        /// and model file, used to tell whether a review is already open.
        /// </summary>
        IEnumerable<SELREREX_BIMCD_CapitalRaisingEntity> TrialTypeValid(string majorCode, string modelFileId);
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        void DeleteEntity(string keyValue);
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param> 
        /// <param name="entity">实体数据</param>
        /// <returns></returns>
        void SaveEntity(string keyValue, SELREREX_BIMCD_CapitalRaisingEntity entity);
        #endregion
    }
}
