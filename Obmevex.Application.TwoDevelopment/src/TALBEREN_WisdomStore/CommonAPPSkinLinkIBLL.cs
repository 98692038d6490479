/*
 * Declares the business-layer contract for skin-to-store link records. It has the standard reads
 * plus a typed-predicate lookup returning a sequence. It also has a delete by key, and link-level
 * bind and cancel calls that take store customer and skin ids instead of a link key.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:52
    /// 描 述：业务接口
    /// </summary>
    public interface CommonAPPSkinLinkIBLL
    {
        #region 获取数据
        IEnumerable<CommonAPPSkinLinkEntity> GetList(string queryJson);
        IEnumerable<CommonAPPSkinLinkEntity> GetPageList(Pagination pagination, string queryJson);
        CommonAPPSkinLinkEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据

        IEnumerable<CommonAPPSkinLinkEntity> GetEntityByField(Expression<Func<CommonAPPSkinLinkEntity, bool>> expression);

        void DeleteEntity(string keyValue);

        /// <summary>
        /// Takes plural-named string parameters, so a single call may address several store
        /// customers and skins; their encoding is set by the implementation.
        /// </summary>
        void CancelAPPSkinLink(string StoreCustomerIds,string APPSkinIds);

        void SaveEntity(string keyValue, CommonAPPSkinLinkEntity entity);

        /// <summary>
        /// Binds by the two ids rather than by a prebuilt link entity, unlike SaveEntity.
        /// </summary>
        void SubmitBindCommonAPPSkinLink(string StoreCustomerId, string APPSkinId);
        #endregion
    }
}
