/*
 * Declares list, paged-list, lookup, delete and save operations over StyleParamSettingEntity.
 * Reads are filtered by a queryJson string, and writes are addressed by a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreStyleParamSettingIBLL
    {
        IEnumerable<StyleParamSettingEntity> GetList(string queryJson);

        IEnumerable<StyleParamSettingEntity> GetPageList(Pagination pagination, string queryJson);

        StyleParamSettingEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, StyleParamSettingEntity entity);



    }
}
