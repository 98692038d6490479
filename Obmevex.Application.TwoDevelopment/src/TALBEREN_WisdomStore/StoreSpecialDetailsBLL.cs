/*
 * Passes each call for special detail rows straight to a StoreSpecialDetailsService and returns
 * its result unchanged. The only behaviour added here is error handling: an ExceptionEx from below
 * is rethrown as it is, and any other exception is wrapped by ExceptionEx.ThrowBusinessException.
 * No validation happens at this level, so the rules for keys, JSON filters and paging are the ones
 * the service applies.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：专题详细     
    /// </summary>
    public class StoreSpecialDetailsBLL : StoreSpecialDetailsIBLL
    {
        /// <summary>
        /// Created together with the BLL object and used by every method of this instance.
        /// </summary>
        private StoreSpecialDetailsService storeSpecialDetailsService = new StoreSpecialDetailsService();

        #region 获取数据
        /// <summary>
        /// 获取专题详细列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<SpecialDetailsEntity> GetList(string queryJson)
        {
            // Forwards queryJson to the service, which turns each recognised non-empty key into an
            // AND filter and returns all matches unpaged.
            try
            {
                return storeSpecialDetailsService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // The same pattern repeats in each method here: throw; keeps an ExceptionEx and
                // its stack unchanged, and any other exception is replaced by the one
                // ThrowBusinessException returns.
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
        /// 获取专题详细分页列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<SpecialDetailsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The service always pages this query with the given pagination; GetWcfPageList is
                // the one that drops paging when pagination is null.
                return storeSpecialDetailsService.GetPageList(pagination, queryJson);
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
        /// 获取专题详细实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public SpecialDetailsEntity GetEntity(string keyValue)
        {
            try
            {
                // Key lookup, which the service performs through its WSDataLink repository.
                return storeSpecialDetailsService.GetEntity(keyValue);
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
        /// 删除专题详细
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // keyValue may hold several keys separated by commas; the service then deletes
                // them all in one statement inside a transaction, and otherwise it deletes the
                // single matching row.
                storeSpecialDetailsService.DeleteEntity(keyValue);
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
        /// 保存专题详细表单（新增、修改）
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="entity">专题详细实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, SpecialDetailsEntity entity)
        {
            try
            {
                // An empty or null keyValue makes the service call Create and insert; a non-empty
                // one makes it call Modify(keyValue) and update.
                storeSpecialDetailsService.SaveEntity(keyValue, entity);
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
        /// 批量保存专题详细表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">专题详细实体</param> 
        /// <returns></returns>
        public void SaveBatch(string keyValue, List<SpecialDetailsEntity> insertDetails = null, List<SpecialDetailsEntity> updateDetails = null, List<SpecialDetailsEntity> deleteDetails = null)
        {
            try
            {
                // The service writes nothing unless keyValue is non-empty; it then inserts,
                // updates and deletes the three lists in that order, skipping any list that is
                // null or empty.
                storeSpecialDetailsService.SaveBatch(keyValue, insertDetails, updateDetails, deleteDetails);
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
        /// 功能:公共wcf列表
        /// 日 期： 2022-04-10 15:39
        /// </summary>
        /// <param name="queryJson">查询实体</param>
        /// <param name="pagination">分页实体</param>
        /// <returns></returns>
        public IEnumerable<SpecialDetailsEntity> GetWcfList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // This method takes queryJson first with pagination optional, while the service
                // takes pagination first; the arguments are swapped here to match. A null
                // pagination gives the full unpaged list.
                return storeSpecialDetailsService.GetWcfList(pagination, queryJson);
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
        /// 功能:公共wcf实体
        /// 日 期： 2022-04-10 15:39
        /// </summary>
        /// <param name="queryJson">查询实体</param> 
        /// <returns></returns>
        public SpecialDetailsEntity GetEntityByQuery(string queryJson)
        {
            try
            {
                // Returns the first row matching the filters, or null when none match, because the
                // service ends its query with FirstOrDefault.
                return storeSpecialDetailsService.GetEntityByQuery(queryJson);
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
		/// 功能:公共wcf
		/// 日 期： 2022-04-10 15:39
		/// </summary>
		/// <param name="pagination">分页实体</param>
		/// <param name="queryJson">查询实体</param> 
		/// <returns></returns>
        public IEnumerable<SpecialDetailsEntity> GetWcfPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Works like GetWcfList, except that the service filters only on SpecialDetailId,
                // SpecialTypeIds and SpecialTypeId here; a null pagination again returns every
                // match unpaged.
                return storeSpecialDetailsService.GetWcfPageList(pagination, queryJson);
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
