/*
 * Declares list, paged-list, lookup, delete and save operations over MachineRunningLogEntity.
 * Reads are filtered by a queryJson string, and single-record calls use a string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreMachineRunningLogIBLL
    {
        IEnumerable<MachineRunningLogEntity> GetList(string queryJson);

        IEnumerable<MachineRunningLogEntity> GetPageList(Pagination pagination, string queryJson);

        MachineRunningLogEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, MachineRunningLogEntity entity);


    }
}
