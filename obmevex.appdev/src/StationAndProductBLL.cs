/*
 * Forwards every station product operation unchanged to StationAndProductService, implementing
 * IStationAndProductBLL with no logic of its own, so queries, paging and key handling all follow
 * that service.
 */
using evtelio.autofac.@extension;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：机台产品表服务类
    /// </summary>
    public class StationAndProductBLL : BLLBase, IStationAndProductBLL
    {
         #region 属性 构造函数
        /// <summary>
        /// A single service instance is created per BLL object and shared by all of its methods.
        /// </summary>
        private readonly StationAndProductService stationAndProductService = new StationAndProductService();

        #endregion

        #region 获取数据
        public async Task<IEnumerable<Dl_em_stationandproductEntity>> GetList(string queryJson)
        {
            return await stationAndProductService.GetList(queryJson);
        }

        /// <summary>
        /// Paging is left to the service; the pagination object is handed on as received.
        /// </summary>
        public async Task<IEnumerable<Dl_em_stationandproductEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await stationAndProductService.GetPageList(pagination, queryJson);
        }
        public async Task<Dl_em_stationandproductEntity> GetEntity(string keyValue)
        {
            return await stationAndProductService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据

        public async Task Delete(string keyValue)
        {
            await stationAndProductService.Delete(keyValue);
        }

        /// <summary>
        /// Returns whatever key string the service's SaveEntity yields, without inspecting keyValue
        /// or the entity here.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_em_stationandproductEntity dl_em_stationandproductEntity)
        {
            return await stationAndProductService.SaveEntity(keyValue, dl_em_stationandproductEntity);
        }
        #endregion

    }
}
