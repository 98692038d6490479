/*
 * Exposes listing, paged listing, single-record lookup, deletion and saving of
 * Dl_mm_comematerialrecordEntity records by passing each call unchanged to a
 * ComeMaterialRecordService held by the object. No argument is checked or altered here, so query
 * parsing, key handling and the choice between insert and update all sit in the service.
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
    public class ComeMaterialRecordBLL : BLLBase, IComeMaterialRecordBLL
    {
        /// <summary>
        /// Created with the object rather than supplied from outside, so each instance of this
        /// class works through its own service object, which all five methods share.
        /// </summary>
        private readonly ComeMaterialRecordService comeMaterialRecordService = new ComeMaterialRecordService();
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_mm_comematerialrecordEntity>> GetList(string queryJson)
        {
            // The query string goes through as-is; reading its JSON filters is left to the
            // service.
            return comeMaterialRecordService.GetList(queryJson);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_mm_comematerialrecordEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return comeMaterialRecordService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="keyValue">主键</param>
        public Task<Dl_mm_comematerialrecordEntity> GetEntity(string keyValue)
        {
            return comeMaterialRecordService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue"></param>
        public async Task Delete(string keyValue)
        {
            await comeMaterialRecordService.Delete(keyValue);
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_mm_comematerialrecordEntity"></param>
        public async Task<string> SaveEntity(string keyValue, Dl_mm_comematerialrecordEntity dl_mm_comematerialrecordEntity)
        {
            // Hands back the string the service produces for the save, unchanged.
            return await comeMaterialRecordService.SaveEntity(keyValue, dl_mm_comematerialrecordEntity);
        }
        #endregion
    }
}
