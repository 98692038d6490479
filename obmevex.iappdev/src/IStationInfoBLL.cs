/*
 * Declares async list, page, get, delete and save members for Dlf_stationinfoEntity records. Each
 * query takes its filter as a queryJson string.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：站点信息表业务处理层
    public interface IStationinfoBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dlf_stationinfoEntity>> GetList(string queryJson);
        /// <summary>
        /// Adds a Pagination argument to the GetList filter.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dlf_stationinfoEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dlf_stationinfoEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dlf_stationinfoEntity dlf_stationinfoEntity);
    }
}
