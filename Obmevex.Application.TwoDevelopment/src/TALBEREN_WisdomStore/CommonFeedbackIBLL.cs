/*
 * Declares the business-layer contract for feedback records. It adds to the entity list, paged,
 * by-key, delete and save members a data-service query that returns ResFeedbackModel response
 * models.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:53
    /// 描 述：业务接口
    /// </summary>
    public interface CommonFeedbackIBLL
    {
        #region 获取数据
        IEnumerable<FeedbackEntity> GetList(string queryJson);
        IEnumerable<FeedbackEntity> GetPageList(Pagination pagination, string queryJson);
        FeedbackEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,FeedbackEntity entity);
        #endregion

        #region 数据服务

        /// <summary>
        /// Pagination defaults to null, so one call serves both paged and unpaged use, and it takes
        /// the query string first.
        /// </summary>
        IEnumerable<ResFeedbackModel> GetFeedbackModels(string queryJson, Pagination pagination = null);
        #endregion
    }
}
