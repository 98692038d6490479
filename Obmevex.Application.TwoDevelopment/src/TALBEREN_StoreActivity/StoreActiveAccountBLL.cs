/*
 * Passes every account-table request straight to StoreActiveAccountService and returns its result
 * unchanged. Each method wraps the call in the same handler. An exception that is already an
 * ExceptionEx is rethrown as it is. Any other exception is handed to
 * ExceptionEx.ThrowBusinessException, and the value that returns is thrown. No state is kept
 * beyond the one service instance, and no arguments are checked here, so null or empty values
 * reach the service as given.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 日 期：2018-07-26 15:57
    /// 描 述：门店活动账户表业务类
    /// </summary>
    public class StoreActiveAccountBLL : StoreActiveAccountIBLL
    {
        /// <summary>
        /// There is one service per BLL instance. The service keeps only its fixed column list, so
        /// reusing it across calls carries no per-request state.
        /// </summary>
        private StoreActiveAccountService storeActiveAccountService = new StoreActiveAccountService();

        #region 获取数据
        /// <summary>
        /// 门店活动账户表列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActiveAccountEntity> GetList(string queryJson)
        {
            try
            {
                return storeActiveAccountService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // A bare throw keeps an ExceptionEx and its original stack trace, so an exception
                // already of this type is not wrapped a second time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other exception, such as a database or JSON parsing error, is passed to
                    // ThrowBusinessException, and whatever that returns is thrown.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }               
            }
        }
        /// <summary>
        /// 门店活动账户表分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActiveAccountEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The Pagination object goes to the service untouched; the repository call in the
                // service applies it.
                return storeActiveAccountService.GetPageList(pagination, queryJson);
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
        /// 门店活动账户表实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ActiveAccountEntity GetEntity(string keyValue)
        {
            try
            {
                // keyValue goes to the repository's FindEntity lookup unchanged.
                return storeActiveAccountService.GetEntity(keyValue);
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
        /// Returns ResActiveAccountModel rows rather than entities, filtered by whichever of
        /// AccountId, CustomerId, Category, VisitId and EnabledMark appear in queryJson. A
        /// queryJson that fails IsNotEmpty returns every row.
        /// </summary>
        public IEnumerable<ResActiveAccountModel> GetEntitiesByQuery(String queryJson)
        {
            try
            {
                return storeActiveAccountService.GetEntitiesByQuery(queryJson);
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
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes the rows whose AccountId equals keyValue; the service builds that
                // predicate.
                storeActiveAccountService.DeleteEntity(keyValue);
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
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, ActiveAccountEntity entity)
        {
            try
            {
                // A non-empty keyValue means update, and an empty or null one means insert. The
                // service calls the entity's Modify or Create before writing.
                storeActiveAccountService.SaveEntity(keyValue, entity);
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
        /// Makes the same insert-or-update choice as SaveEntity, but the service skips Create and
        /// Modify. The entity is written with whatever key and other values the caller already put
        /// on it.
        /// </summary>
        public void SaveModel(string keyValue, ActiveAccountEntity entity)
        {
            try
            {
                storeActiveAccountService.SaveModel(keyValue, entity);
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
