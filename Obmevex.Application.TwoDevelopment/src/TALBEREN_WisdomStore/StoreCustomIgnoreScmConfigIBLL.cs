/*
 * Declares operations over CustomIgnoreScmConfigEntity. The paged read and the code list return
 * untyped objects, and save returns an object rather than void.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public interface StoreCustomIgnoreScmConfigIBLL
    {
        IEnumerable<CustomIgnoreScmConfigEntity> GetList(string queryJson);

        IEnumerable<object> GetPageList(Pagination pagination, string queryJson);

        CustomIgnoreScmConfigEntity GetEntity(string keyValue);

        /// <summary>
        /// 获取一物一码列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        IEnumerable<object> GetScmList(string queryJson);


        void DeleteEntity(string keyValue);

        /// <summary>
        /// The save result is typed object, so callers must cast or serialize it; this interface
        /// does not fix its shape.
        /// </summary>
        object SaveEntity(string keyValue, CustomIgnoreScmConfigEntity entity);
    }
}
