/*
 * Business layer for page special-static detail records: each of the six public methods forwards
 * its arguments unchanged to the matching StoreSpecialStaticDetailsService call and returns that
 * result. All six share the same catch. An ExceptionEx is rethrown untouched, and any other
 * exception is handed to ExceptionEx.ThrowBusinessException, and its result is thrown.
 */
using Obmevex.Util;
using System.Collections.Generic;
using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：页面特殊静态内容存储表
    /// </summary>
    public class StoreSpecialStaticDetailsBLL : StoreSpecialStaticDetailsIBLL
    {
        /// <summary>
        /// The service is created together with this object and held for its lifetime; every method
        /// goes through this one instance, and nothing replaces it.
        /// </summary>
        private StoreSpecialStaticDetailsService storeSpecialStaticDetailsService = new StoreSpecialStaticDetailsService();

        #region 获取数据

        /// <summary>
        /// 获取页面数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialStaticDetailsEntity> GetList(string queryJson)
        {
            try
            {
                return storeSpecialStaticDetailsService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // A bare throw rethrows an ExceptionEx with its stack trace and type as they were,
                // so only exceptions of other types get the business-layer conversion.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // The original exception is passed in, and whatever ThrowBusinessException
                    // returns is what the caller receives.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<SpecialStaticDetailsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The pagination is passed on as given; when it is null, the service runs the same
                // query unpaged.
                return storeSpecialStaticDetailsService.GetPageList(pagination, queryJson);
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
        /// 读取页面实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public SpecialStaticDetailsEntity GetEntity(string keyValue)
        {
            try
            {
                return storeSpecialStaticDetailsService.GetEntity(keyValue);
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
        /// 获取WCF页面数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialStaticDetailsEntity> GetWcfList(string queryJson,Pagination pagination=null)
        {
            try
            {
                // If pagination is left at its default of null, the service returns every matching
                // row instead of a single page.
                return storeSpecialStaticDetailsService.GetWcfList(queryJson, pagination);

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
        /// 删除页面
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The service removes the row or rows whose SpecialStaticDetailId equals keyValue.
                storeSpecialStaticDetailsService.DeleteEntity(keyValue);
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
        /// 保存页面
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, SpecialStaticDetailsEntity entity)
        {
            try
            {
                // A null or empty keyValue makes the service insert a new row; any other value
                // updates the row with that key.
                storeSpecialStaticDetailsService.SaveEntity(keyValue, entity);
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
