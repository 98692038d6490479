/*
 * Passes each read and write for activity content rows straight to one ActivityContentMainService,
 * adding only error translation. Every method uses the same pattern. An ExceptionEx raised below
 * is rethrown unchanged. Any other exception is turned into a business-level exception by
 * ExceptionEx.ThrowBusinessException, so callers see a single exception family from this class.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using BaseProjectEntity = Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.ActivityContentMainEntity;
using BaseProjectIBLL = Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.ActivityContentMainIBLL;
using BaseProjectService = Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.ActivityContentMainService;
using Obmevex.Util;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：活动内容主表
    /// </summary>
    public class ActivityContentMainBLL: ActivityContentMainIBLL
    {
        /// <summary>
        /// One service per BLL object; the service builds the column list for its list queries in
        /// its constructor, so it is ready before any method here runs.
        /// </summary>
        private BaseProjectService activityContentMainService = new BaseProjectService();
        #region 获取数据
        /// <summary>
        /// 根据查询条件获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<BaseProjectEntity> GetList(string queryJson)
        {
            try {
                return activityContentMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    // A bare throw keeps the original stack trace, so an exception the service
                    // layer has already translated is not wrapped a second time.
                    throw;
                }
                else
                {
                    // Any other failure becomes a business exception; the same translation repeats
                    // in every method below.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取BaseProject表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<BaseProjectEntity> GetPageList(Pagination pagination, string queryJson) {
            try {
                // The keyword and store customer filters and the exclusion of soft-deleted rows
                // all happen in the service; the pagination object is passed on to its paged
                // query.
                return activityContentMainService.GetPageList(pagination, queryJson);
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
		/// 根据主键取出实体
		/// </summary>
        /// <param name="keyValue">主键值</param>
		/// <returns></returns>
        public BaseProjectEntity GetEntity(string keyValue) {
            try {
                return activityContentMainService.GetEntity(keyValue);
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
        /// <param name="keyValue">主键值</param>
		public void DeleteEntity(string keyValue) {
            try {
                // The service deletes softly: matching rows get DeleteMark 1 and EnabledMark 0 and
                // stay in the table.
                activityContentMainService.DeleteEntity(keyValue);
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
		/// 保存实体
		/// </summary>
		/// <param name="keyValue">主键值</param>
		/// <param name="entity">实体数据</param>
		public void SaveEntity(string keyValue, BaseProjectEntity entity) {
            try {
                // A null or empty keyValue makes the service insert a new row with a fresh GUID
                // key; a non-empty one updates the row with that key.
                activityContentMainService.SaveEntity(keyValue, entity);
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
