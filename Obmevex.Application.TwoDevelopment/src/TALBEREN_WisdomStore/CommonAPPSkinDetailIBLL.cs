/*
 * Declares the business-layer contract for app skin detail records. Alongside the list, paged,
 * by-key, delete and save members, it returns an untyped scene list and paged
 * ResCommonAPPSkinDetail response models, and saves a batch of those models.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:51
    /// 描 述：业务接口
    /// </summary>
    public interface CommonAPPSkinDetailIBLL
    {
        #region 获取数据
        IEnumerable<CommonAPPSkinDetailEntity> GetList(string queryJson);
        IEnumerable<CommonAPPSkinDetailEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// Returns IEnumerable of object, so callers get no compile-time shape for the scene items.
        /// </summary>
        IEnumerable<object> GetScenesList(string queryJson);
        CommonAPPSkinDetailEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,CommonAPPSkinDetailEntity entity);

        #endregion

        #region 数据服务
        /// <summary>
        /// Unlike GetPageList, this yields ResCommonAPPSkinDetail response models rather than
        /// entities.
        /// </summary>
        IEnumerable<ResCommonAPPSkinDetail> GetResAPPSkins(Pagination pagination, string queryJson);

        /// <summary>
        /// Accepts the same response-model type that GetResAPPSkins returns, so a fetched list can
        /// be saved back in one call.
        /// </summary>
        void SaveBatch(List<ResCommonAPPSkinDetail> data);
        #endregion
    }
}
