/*
 * Gives callers list, paged-list, lookup, delete and save operations on station state info records
 * by forwarding each call to a StationStateInfoService created with the object. The service builds
 * the SQL from the JSON query string and picks insert or update from the key, so this class adds
 * no checks of its own.
 */
using System;
using System.Collections.Generic;
using Dapper;
using System.Threading.Tasks;

using obmevex.iappdev;
using obmevex.application;
using obmevex.util;
using obmevex.database;
using evtelio.autofac.extension;

namespace obmevex.appdev
{
    public class StationStateInfoBLL : BLLBase, IStationStateInfoBLL
    {
        /// <summary>
        /// Built here rather than injected, so each instance holds its own service, which all five
        /// methods call.
        /// </summary>
        private readonly StationStateInfoService stationStateInfoService = new StationStateInfoService();
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_em_stationstateinfoEntity>> GetList(string queryJson)
        {
            return stationStateInfoService.GetList(queryJson);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_em_stationstateinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            // A searchWhere that fails the service's token check makes it throw ArgumentException,
            // which reaches the caller unchanged.
            return stationStateInfoService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="keyValue">主键</param>
        public Task<Dl_em_stationstateinfoEntity> GetEntity(string keyValue)
        {
            return stationStateInfoService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue"></param>
        public async Task Delete(string keyValue)
        {
            await stationStateInfoService.Delete(keyValue);
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_em_stationstateinfoEntity"></param>
        public async Task<string> SaveEntity(string keyValue, Dl_em_stationstateinfoEntity dl_em_stationstateinfoEntity)
        {
            // Returns the record's Id: the given key on update, or the kept or newly generated
            // GUID on insert.
            return await stationStateInfoService.SaveEntity(keyValue, dl_em_stationstateinfoEntity);
        }
        #endregion
    }
}
