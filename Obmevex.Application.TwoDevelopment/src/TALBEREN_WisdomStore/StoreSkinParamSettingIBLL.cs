/*
 * Declares the five standard operations over SkinParamSettingEntity: reads filtered by a queryJson
 * string, with or without Pagination, and lookup, delete and save by string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreSkinParamSettingIBLL
    {
        IEnumerable<SkinParamSettingEntity> GetList(string queryJson);

        IEnumerable<SkinParamSettingEntity> GetPageList(Pagination pagination, string queryJson);

        SkinParamSettingEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, SkinParamSettingEntity entity);



    }
}
