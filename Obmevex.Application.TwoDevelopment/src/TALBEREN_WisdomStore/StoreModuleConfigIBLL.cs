/*
 * Declares operations over ModuleConfigEntity. The paged read returns untyped objects, and
 * SaveEntityList takes a whole list alongside the single-entity SaveEntity.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreModuleConfigIBLL
    {
        IEnumerable<ModuleConfigEntity> GetList(string queryJson);

        IEnumerable<object> GetPageList(Pagination pagination, string queryJson);

        ModuleConfigEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ModuleConfigEntity entity);

        void SaveEntityList(List<ModuleConfigEntity> entitys);
    }
}
