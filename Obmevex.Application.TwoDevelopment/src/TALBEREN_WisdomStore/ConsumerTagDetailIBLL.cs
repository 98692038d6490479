/*
 * Declares the business-layer contract for consumer tag detail records. It has the standard reads,
 * delete and save by key, plus a batch save of tag strings and a removal call, both addressed by
 * consumer main id.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:54
    /// 描 述：业务接口
    /// </summary>
    public interface ConsumerTagDetailIBLL
    {
        #region 获取数据
        IEnumerable<ConsumerTagDetailEntity> GetList(string queryJson);
        IEnumerable<ConsumerTagDetailEntity> GetPageList(Pagination pagination, string queryJson);
        ConsumerTagDetailEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,ConsumerTagDetailEntity entity);

        /// <summary>
        /// Saves a list of tag strings for one consumer and customer in a single call, instead of
        /// one entity at a time.
        /// </summary>
        void SaveBatch(string ConsumerMainId,string CustomerId, List<string> Tags);
        /// <summary>
        /// Removes tags by consumer main id rather than by a detail record key.
        /// </summary>
        void RemoveTag(string ConsumerMainId);
        #endregion
    }
}
