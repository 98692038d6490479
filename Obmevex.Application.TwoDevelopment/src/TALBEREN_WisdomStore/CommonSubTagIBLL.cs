/*
 * Declares the business-layer contract for sub-tag records. It has the usual list, paged, by-key,
 * delete and save members, plus a tree of TreeModel nodes built for one category id.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:54
    /// 描 述：业务接口
    /// </summary>
    public interface CommonSubTagIBLL
    {
        #region 获取数据
        IEnumerable<CommonSubTagEntity> GetList(string queryJson);
        IEnumerable<CommonSubTagEntity> GetPageList(Pagination pagination, string queryJson);
        CommonSubTagEntity GetEntity(string keyValue);
        /// <summary>
        /// Takes a category id instead of a query string and returns TreeModel nodes rather than
        /// entities.
        /// </summary>
        List<TreeModel> GetCommonSubTagTree(string CategoryId);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,CommonSubTagEntity entity);
        #endregion
    }
}
