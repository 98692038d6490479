/*
 * Business layer for the common style parameters. Each method forwards to
 * StoreCommonStyleParamService and returns that result unchanged. An ExceptionEx raised below is
 * rethrown as it is, and any other exception is wrapped by ExceptionEx.ThrowBusinessException.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreCommonStyleParamBLL : StoreCommonStyleParamIBLL
    {
        /// <summary>
        /// Created once per BLL instance and shared by every method.
        /// </summary>
        private StoreCommonStyleParamService storeCommonStyleParamService = new StoreCommonStyleParamService();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CommonStyleParamEntity> GetList(string queryJson)
        {
            // queryJson is passed through, but the service does not read it, so every row comes
            // back.
            try
            {
                return storeCommonStyleParamService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    // A bare throw keeps the original stack trace of an already classified
                    // exception.
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        /// <summary>
        /// Only the pagination takes effect; queryJson is passed on unchanged.
        /// </summary>
        public IEnumerable<CommonStyleParamEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeCommonStyleParamService.GetPageList(pagination, queryJson);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CommonStyleParamEntity GetEntity(string keyValue)
        {
            try
            {
                // Returns whatever the repository's key lookup gives for keyValue.
                return storeCommonStyleParamService.GetEntity(keyValue);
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Nothing is returned. Callers learn of a failure only through an exception.
                storeCommonStyleParamService.DeleteEntity(keyValue);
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
        public void SaveEntity(string keyValue, CommonStyleParamEntity entity)
        {
            // A null or empty keyValue inserts a new row; any other value updates the row with
            // that key.
            try
            {
                storeCommonStyleParamService.SaveEntity(keyValue, entity);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Non-ExceptionEx failures are reported as business exceptions.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
    }
}
