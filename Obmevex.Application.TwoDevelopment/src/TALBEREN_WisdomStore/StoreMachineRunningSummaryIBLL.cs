/*
 * Declares the five standard operations over MachineRunningEntity: reads filtered by a queryJson
 * string, with or without Pagination, and lookup, delete and save by string key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreMachineRunningSummaryIBLL
    {
        IEnumerable<MachineRunningEntity> GetList(string queryJson);

        IEnumerable<MachineRunningEntity> GetPageList(Pagination pagination, string queryJson);

        MachineRunningEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, MachineRunningEntity entity);
    }
}
