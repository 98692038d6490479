/*
 * Declares operations over MachineImgLogEntity, including a list insert and two DeleteEntity
 * overloads. The paged read returns untyped objects.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreMachineImgLogIBLL
    {
        IEnumerable<MachineImgLogEntity> GetList(string queryJson);

        IEnumerable<object> GetPageList(Pagination pagination, string queryJson);

        MachineImgLogEntity GetEntity(string keyValue);

        void DeleteEntity(string keyValue);

        /// <summary>
        /// The argument type selects the overload: a List&lt;string&gt; picks this bool-returning
        /// one, and a single string picks the void one above.
        /// </summary>
        bool DeleteEntity(List<string> keyValues);

        void SaveEntity(string keyValue, MachineImgLogEntity entity);

        void InsertListEntity(List<MachineImgLogEntity> entitys);
    }
}
