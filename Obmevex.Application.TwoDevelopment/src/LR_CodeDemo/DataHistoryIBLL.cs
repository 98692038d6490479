/*
 * Declares the business-logic contract for LR_ERP_DataHistoryEntity records. It has three reads: a
 * list filtered by the queryJson string, a paged list driven by Pagination, and a lookup by string
 * key. It also has two writes addressed by that key.
 */
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.LR_CodeDemo
{
    /// <summary>
    /// 描 述：ERP呆滞品处置历史记录
    /// </summary>
    public interface DataHistoryIBLL
    {
        #region 获取数据

        IEnumerable<LR_ERP_DataHistoryEntity> GetList(string queryJson);

        IEnumerable<LR_ERP_DataHistoryEntity> GetPageList(Pagination pagination, string queryJson);

        LR_ERP_DataHistoryEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据

        void DeleteEntity(string keyValue);

        /// <summary>
        /// Returns void, so a failed save cannot be reported through a return value.
        /// </summary>
        void SaveEntity(string keyValue, LR_ERP_DataHistoryEntity entity);
        #endregion
    }
}
