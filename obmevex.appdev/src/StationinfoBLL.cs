/*
 * Gives callers access to station records through a layer that forwards every call to a single
 * StationinfoService instance and hands back its tasks. Query building, checking of custom
 * conditions and key generation all happen in that service.
 */
using System;
using System.Collections.Generic;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Threading.Tasks;
using evtelio.autofac.extension;

namespace obmevex.appdev
{
    public class StationinfoBLL : BLLBase, IStationinfoBLL, IBLL, BLL
    {
        /// <summary>
        /// Created with this object; it is the only state this class holds.
        /// </summary>
        private readonly StationinfoService stationinfoService = new StationinfoService();

        #region 获取数据

        public Task<IEnumerable<Dlf_stationinfoEntity>> GetList(string queryJson)
        {
            return stationinfoService.GetList( queryJson );
        }
        public Task<IEnumerable<Dlf_stationinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return stationinfoService.GetPageList( pagination, queryJson );
        }
        public Task<Dlf_stationinfoEntity> GetEntity(string keyValue)
        {
            return stationinfoService.GetEntity( keyValue );
        }

        #endregion

        #region 提交数据

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            await stationinfoService.Delete( keyValue );
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dlf_stationinfoEntity"></param>
        /// <returns></returns> 
        public async Task<string> SaveEntity(string keyValue, Dlf_stationinfoEntity dlf_stationinfoEntity)
        {
            // An empty keyValue leads to an insert, with a new GUID key when the entity has none.
            // Otherwise the record under keyValue is updated. The key is returned as text.
            return await stationinfoService.SaveEntity( keyValue, dlf_stationinfoEntity );
        }

        #endregion
    }
}
