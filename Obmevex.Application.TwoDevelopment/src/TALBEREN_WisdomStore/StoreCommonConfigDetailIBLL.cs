/*
 * Declares string-key get, save and delete operations, plus JSON-filtered list and paged queries,
 * for CommonConfigDetailEntity records.
 */
using Obmevex.Util;
using System.Collections.Generic;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 通用配置详情
    /// </summary>
    public interface StoreCommonConfigDetailIBLL
    {
        #region 获取数据
        IEnumerable<CommonConfigDetailEntity> GetList(string queryJson);

        IEnumerable<CommonConfigDetailEntity> GetPageList(Pagination pagination, string queryJson);

        CommonConfigDetailEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CommonConfigDetailEntity entity);

        /// <summary>
        /// Placed in the submit region but only reads data, returning ResConfigDetailModel results
        /// rather than entities for a JSON filter.
        /// </summary>
        IEnumerable<ResConfigDetailModel> GetWcfList(string queryJson);
        #endregion
    }
}
