/*
 * Declares operations on OrderThirdUnionCartEntity records: list, page, fetch, delete and save by
 * key, plus overloads scoped to a client id and a list of cart ids.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    public interface V1OrderThirdUnionCartIBLL
    {
        IEnumerable<OrderThirdUnionCartEntity> GetList(string queryJson);

        IEnumerable<OrderThirdUnionCartEntity> GetPageList(Util.Pagination pagination, string queryJson);

        OrderThirdUnionCartEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, OrderThirdUnionCartEntity entity);
        /// <summary>
        /// This DeleteEntity overload also takes a batch category and returns an int rather than
        /// void.
        /// </summary>
        int DeleteEntity(string ClientId, int BatchCategory, List<string> CartIds);
        IEnumerable<OrderThirdUnionCartEntity> GetList(string ClientId, List<string> CartIds);
    }
}
