/*
 * Business-layer front for station product history records. Each method passes its arguments
 * straight to a HisStationProductInfoService and returns its task or result, adding no checks,
 * caching or transformation of its own.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：工站产品历史记录
    /// </summary>
    public class HisStationProductInfoBLL : BLLBase, IHisStationProductInfoBLL
    {
        /// <summary>
        /// One service instance per BLL object, used by every method below.
        /// </summary>
        private readonly HisStationProductInfoService hisStationProductInfoService = new HisStationProductInfoService();

        #region 获取数据
        public Task<IEnumerable<Dl_em_stationandproducthisEntity>> GetList(string queryJson)
        {
            return hisStationProductInfoService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_em_stationandproducthisEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return hisStationProductInfoService.GetPageList(pagination, queryJson);
        }
        public Task<Dl_em_stationandproducthisEntity> GetEntity(string keyValue)
        {
            return hisStationProductInfoService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        /// <summary>
        /// The task is awaited, so this method completes only after the service's delete finishes,
        /// and any exception from it propagates unchanged.
        /// </summary>
        public async Task Delete(string keyValue)
        {
            await hisStationProductInfoService.Delete(keyValue);
        }
        /// <summary>
        /// Returns the key the service chose for the saved record.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_em_stationandproducthisEntity dl_em_stationandproducthisEntity)
        {
            return await hisStationProductInfoService.SaveEntity(keyValue, dl_em_stationandproducthisEntity);
        }
        #endregion
    }
}
