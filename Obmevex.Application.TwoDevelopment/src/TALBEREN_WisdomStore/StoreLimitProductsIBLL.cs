/*
 * Declares single-record operations over LimitProductsEntity and three list operations: insert a
 * list, edit a list scoped to a specialMainId, and delete by a list of key strings.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreLimitProductsIBLL
    {
        IEnumerable<LimitProductsEntity> GetList(string queryJson);

        IEnumerable<LimitProductsEntity> GetPageList(Pagination pagination, string queryJson);

        LimitProductsEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, LimitProductsEntity entity);

        void InsertEntityList(List<LimitProductsEntity> list);

        /// <summary>
        /// specialMainId is the only scoping argument among the list operations; the insert and
        /// delete lists take none.
        /// </summary>
        void EditEntityList(List<LimitProductsEntity> list, string specialMainId);

        void DeleteEntityList(List<string> list);

    }
}
