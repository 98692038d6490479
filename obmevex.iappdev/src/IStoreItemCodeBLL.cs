/*
 * Declares async list, page, get, delete and save members for Dl_om_storeitemcodeEntity records.
 * Each query takes a queryJson filter string.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描    述： 业务逻辑处理层
    public interface IStoreItemCodeBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_om_storeitemcodeEntity>> GetList(string queryJson);
        /// <summary>
        /// Takes a Pagination object together with the queryJson filter.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_om_storeitemcodeEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_om_storeitemcodeEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_om_storeitemcodeEntity dl_om_storeitemcodeEntity);
    }
}
