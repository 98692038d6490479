/*
 * Declares list, paged-list, single-record, delete and save operations over
 * CommonStyleParamEntity, a type from the WisdomStoreWcfService namespace. Reads take a queryJson
 * filter string and writes take a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCommonStyleParamIBLL
    {
        IEnumerable<CommonStyleParamEntity> GetList(string queryJson);

        IEnumerable<CommonStyleParamEntity> GetPageList(Pagination pagination, string queryJson);

        CommonStyleParamEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, CommonStyleParamEntity entity);


    }
}
