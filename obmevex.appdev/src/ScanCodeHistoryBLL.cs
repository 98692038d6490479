/*
 * Exposes the scan history records to callers through a thin layer that forwards every read and
 * write to one ScanCodeHistoryService instance and returns its tasks unchanged. Filtering, paging
 * and the choice between insert and update therefore all live in that service.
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
    public class ScanCodeHistoryBLL : BLLBase, IScanCodeHistoryBLL, IBLL, BLL
    {
        /// <summary>
        /// Created together with this object and used for its whole life; it is the only state this
        /// class keeps.
        /// </summary>
        private readonly ScanCodeHistoryService scanCodeHistoryService = new ScanCodeHistoryService();

        #region 获取数据

        public Task<IEnumerable<Cw_scan_historyEntity>> GetList(string queryJson)
        {
            return scanCodeHistoryService.GetList( queryJson );
        }
        public Task<IEnumerable<Cw_scan_historyEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return scanCodeHistoryService.GetPageList( pagination, queryJson );
        }
        public Task<Cw_scan_historyEntity> GetEntity(int? keyValue)
        {
            return scanCodeHistoryService.GetEntity( keyValue );
        }

        #endregion

        #region 提交数据

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task Delete(int? keyValue)
        {
            await scanCodeHistoryService.Delete( keyValue );
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="cw_scan_historyEntity"></param>
        /// <returns></returns> 
        public async Task<string> SaveEntity(int? keyValue, Cw_scan_historyEntity cw_scan_historyEntity)
        {
            // A null keyValue makes the service insert the entity and return the new ID as text,
            // while a value updates the record with that ID.
            return await scanCodeHistoryService.SaveEntity( keyValue, cw_scan_historyEntity );
        }

        #endregion
    }
}
