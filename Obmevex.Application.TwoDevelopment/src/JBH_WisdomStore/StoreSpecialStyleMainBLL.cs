/*
 * Business-layer facade for special style main records. Every method forwards to a
 * StoreSpecialStyleMainService created with the BLL and returns its result unchanged. The entity
 * methods read and write Store_SpecialStyleMain. GetStyleList returns CustomActivityStyleModel
 * rows for enabled styles, and GetWcfList and GetEntityByQuery return ResSpecialStyleMainModel
 * rows filtered by a JSON query. Each method rethrows an ExceptionEx with its stack intact and
 * passes any other exception to ExceptionEx.ThrowBusinessException, throwing what it returns.
 */
using TALBEREN.Application.ToolEntity;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreSpecialStyleMainBLL : StoreSpecialStyleMainIBLL
    {
        #region 获取数据

        /// <summary>
        /// Created with the BLL and shared by all its calls; the service builds its column list
        /// once in its own constructor.
        /// </summary>
        private StoreSpecialStyleMainService storeSpecialStyleMainService = new StoreSpecialStyleMainService();

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialStyleMainEntity> GetList(string queryJson)
        {
            try
            {
                return storeSpecialStyleMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // This type test is repeated in every method so that an ExceptionEx raised below
                // passes through unwrapped.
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
        /// 获取分页列表数据
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialStyleMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Paging happens in the service's repository call, not in this layer.
                return storeSpecialStyleMainService.GetPageList(pagination, queryJson);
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
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public SpecialStyleMainEntity GetEntity(string keyValue)
        {
            try
            {
                // Reads by primary key through the service; a missing row is not treated specially
                // here.
                return storeSpecialStyleMainService.GetEntity(keyValue);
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
        /// Returns styles for activity use. The service keeps only enabled rows and, when queryJson
        /// carries StyleCategoryId, only that category.
        /// </summary>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.CustomActivityStyleModel> GetStyleList(string queryJson)
        {
            try
            {
                return storeSpecialStyleMainService.GetStyleList(queryJson);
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
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletion by key is delegated, and only the main row is targeted; the service
                // removes nothing else that refers to the style.
                storeSpecialStyleMainService.DeleteEntity(keyValue);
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
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, SpecialStyleMainEntity entity)
        {
            try
            {
                // An empty keyValue makes the service insert; a non-empty one makes it update that
                // key.
                storeSpecialStyleMainService.SaveEntity(keyValue, entity);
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
        #region 获取wcf数据
        /// <summary>
        /// 获取wcf数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResSpecialStyleMainModel> GetWcfList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // With the default null pagination the service returns every matching row instead
                // of one page.
                return storeSpecialStyleMainService.GetWcfList(queryJson,pagination);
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
        /// Returns the first row matching the JSON filters, or null when none match. With no usable
        /// filters it is simply the first row of the unordered query.
        /// </summary>
        public ResSpecialStyleMainModel GetEntityByQuery(string queryJson)
        {
            try
            {
                return storeSpecialStyleMainService.GetEntityByQuery(queryJson);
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
