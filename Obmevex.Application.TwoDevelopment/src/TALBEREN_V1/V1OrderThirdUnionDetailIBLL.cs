/*
 * Declares the list, paged list, fetch, delete and save operations for OrderThirdUnionDetailEntity
 * records, driven by a string key or a JSON query.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    public interface V1OrderThirdUnionDetailIBLL
    {
        IEnumerable<OrderThirdUnionDetailEntity> GetList(string queryJson);

        IEnumerable<OrderThirdUnionDetailEntity> GetPageList(Util.Pagination pagination, string queryJson);

        OrderThirdUnionDetailEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, OrderThirdUnionDetailEntity entity);
    }
}
