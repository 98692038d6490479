/*
 * Declares operations over SpecialDetailsEntity. It has two paged reads with identical parameter
 * types, GetPageList and GetWcfPageList, and a batch save that groups inserts, updates and deletes
 * under one key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreSpecialDetailsIBLL
    {
        IEnumerable<SpecialDetailsEntity> GetList(string queryJson);

        IEnumerable<SpecialDetailsEntity> GetPageList(Pagination pagination, string queryJson);

        SpecialDetailsEntity GetEntity(string keyValue);

        /// <summary>
        /// Wcf分页列表
        /// </summary>
        /// <param name="paginationobj"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        IEnumerable<SpecialDetailsEntity> GetWcfPageList(Pagination paginationobj, string queryJson);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, SpecialDetailsEntity entity);

        /// <summary>
        /// Each list is optional and defaults to null. A call may therefore pass only keyValue, and
        /// the signature permits a batch with no changes at all.
        /// </summary>
        void SaveBatch(string keyValue, List<SpecialDetailsEntity> insertDetails = null, List<SpecialDetailsEntity> updateDetails = null, List<SpecialDetailsEntity> deleteDetails = null);
    }
}
