/*
 * Declares list, page, fetch, delete and save operations on OrderThirdUnionMainEntity records.
 * CreateOrderEntity takes a main order together with its detail entities in one call and returns
 * an int.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    public interface V1OrderThirdUnionMainIBLL
    {
        IEnumerable<OrderThirdUnionMainEntity> GetList(string queryJson);

        IEnumerable<OrderThirdUnionMainEntity> GetPageList(Util.Pagination pagination, string queryJson);

        OrderThirdUnionMainEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, OrderThirdUnionMainEntity entity);
        int CreateOrderEntity(OrderThirdUnionMainEntity mainOrder, List<OrderThirdUnionDetailEntity> detailsOrder);
    }
}
