/*
 * Declares list, page, delete and save operations on supplierEntity records. GetEntity is
 * overloaded to look a record up either by key or by login name plus an integer user type.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    public interface V1SupplierIBLL
    {
        IEnumerable<supplierEntity> GetList(string queryJson);

        IEnumerable<supplierEntity> GetPageList(Util.Pagination pagination, string queryJson);

        supplierEntity GetEntity(string keyValue);

        supplierEntity GetEntity(string LoginName, int UserType);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, supplierEntity entity);
    }
}
