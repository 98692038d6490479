/*
 * Forwards history reads, deletion and saving to one HistoryService created with the object,
 * adding no logic. Keys here are nullable integers, unlike the string keys of the invoice and
 * order layers, and are passed on as received.
 */
using evtelio.autofac.extension;
using ibll;
using obmevex.application;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace bll
{
    public class HistoryBLL : BLLBase, IHistoryBLL
    {
        private readonly HistoryService historyService = new HistoryService();

        #region 实现获取数据
        public Task<IEnumerable<Cw_historyEntity>> GetList(string queryJson)
        {
            return historyService.GetList(queryJson);
        }
        public Task<IEnumerable<Cw_historyEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return historyService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// A null keyValue is passed to the service's key lookup as is.
        /// </summary>
        public Task<Cw_historyEntity> GetEntity(int? keyValue)
        {
            return historyService.GetEntity(keyValue);
        }
        #endregion

        #region 实现添加修改
        public async Task Delete(int? keyValue)
        {
            await historyService.Delete(keyValue);
        }
        /// <summary>
        /// A null keyValue makes the service insert a new row, and a value updates that ID. The
        /// result is the saved ID as text.
        /// </summary>
        public async Task<string> SaveEntity(int? keyValue, Cw_historyEntity cw_historyEntity)
        {
            return await historyService.SaveEntity(keyValue, cw_historyEntity);
        }
        #endregion
    }
}
