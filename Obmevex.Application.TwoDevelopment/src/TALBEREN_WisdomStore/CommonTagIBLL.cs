/*
 * Declares the business-layer contract for tag records. Besides the standard reads, delete and
 * save, it exposes a flat list and a TreeModel tree, both selected by the same integer
 * SubTagsMark.
 */
using System.Collections.Generic;
using Obmevex.Util;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:54
    /// 描 述：业务接口
    /// </summary>
    public interface CommonTagIBLL
    {
        #region 获取数据
        IEnumerable<CommonTagEntity> GetList(string queryJson);
        IEnumerable<CommonTagEntity> GetPageList(Pagination pagination, string queryJson);
        CommonTagEntity GetEntity(string keyValue);

        /// <summary>
        /// Filters by an integer mark instead of a query string.
        /// </summary>
        IEnumerable<CommonTagEntity> GetCommonTagList(int SubTagsMark);

        /// <summary>
        /// Tree-shaped counterpart of GetCommonTagList, taking the same integer mark.
        /// </summary>
        List<TreeModel> GetCommonTagTreeList(int SubTagsMark);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,CommonTagEntity entity);
        #endregion
    }
}
