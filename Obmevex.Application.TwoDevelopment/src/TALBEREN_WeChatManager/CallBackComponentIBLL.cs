/*
 * Declares the business-layer contract for callback component records. It offers list, paged-list
 * and by-key reads, plus delete and save by a string key. It also has two operations that consume
 * a raw Stream together with a WXPostModel and report their outcome as a TData value.
 */
using System.Collections.Generic;
using Obmevex.Util;
using System.IO;
using WeChatThirdPartyService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2025-09-19 11:30
    /// 描 述：业务接口
    /// </summary>
    public interface CallBackComponentIBLL
    {
        #region 获取数据

        IEnumerable<CallBackComponentEntity> GetList(string queryJson);
        IEnumerable<CallBackComponentEntity> GetPageList(Pagination pagination, string queryJson);

        CallBackComponentEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, CallBackComponentEntity entity);

        /// <summary>
        /// Unlike SaveEntity, this takes its input as a stream rather than a built entity, and
        /// returns a TData result instead of nothing.
        /// </summary>
        TData InsertEntity(Stream inputStream, WXPostModel wXPostModel);

        /// <summary>
        /// Has the same parameters and return type as InsertEntity, so callers choose between the
        /// two by name alone.
        /// </summary>
        TData CustomMessageHandlerExecute(Stream inputStream, WXPostModel wXPostModel);
        #endregion
    }
}
