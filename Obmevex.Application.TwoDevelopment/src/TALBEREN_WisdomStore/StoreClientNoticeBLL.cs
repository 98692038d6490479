/*
 * Business-layer front for client notices: each method forwards its arguments unchanged to one
 * StoreClientNoticeService call and returns its result, adding only a uniform exception policy. An
 * exception that is already an ExceptionEx is rethrown with throw;, which keeps its stack trace.
 * Any other exception is replaced by the one ExceptionEx.ThrowBusinessException builds from it.
 * The class keeps no state besides its service instance.
 */
using System;
using System.Collections.Generic;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 客户 业务类
    /// </summary>
    public class StoreClientNoticeBLL : StoreClientNoticeIBLL
    {
        /// <summary>
        /// There is one service instance per BLL object, created when the BLL is constructed and
        /// used by every method below.
        /// </summary>
        private StoreClientNoticeService storeClientNoticeService = new StoreClientNoticeService();

        #region 获取数据

        /// <summary>
        /// 获取客户列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientNoticeEntity> GetList(string queryJson)
        {
            try
            {
                return storeClientNoticeService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx passes through untouched; every method of this class repeats the
                // same check.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取客户列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientNoticeEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeClientNoticeService.GetPageList(pagination, queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取客户实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientNoticeEntity GetEntity(string keyValue)
        {
            try
            {
                return storeClientNoticeService.GetEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        /// <summary>
        /// 获取客户端公告列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ResClientNotice> GetClientNotices(string queryJson, Pagination pagination)
        {
            try
            {
                // The argument order differs from GetPageList: the query JSON comes first here and
                // pagination second. A null pagination makes the service return an unpaged list
                // sorted by enabled state and latest change.
                return storeClientNoticeService.GetClientNotices(queryJson, pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The key may hold several comma-separated ids. The service marks each matching
                // notice as deleted rather than removing it.
                storeClientNoticeService.DeleteEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ClientNoticeEntity entity)
        {
            try
            {
                // An empty or null keyValue makes the service insert a new row; otherwise the row
                // with that key is updated from entity.
                storeClientNoticeService.SaveEntity(keyValue, entity);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        #endregion
    }
}
