/*
 * Passes every channel-detail request straight to a StoreChannelDetailsService and returns its
 * result, adding nothing but exception handling. Each method wraps its single call in the same
 * try/catch: an ExceptionEx is rethrown unchanged, and any other exception goes to
 * ExceptionEx.ThrowBusinessException, whose result is thrown instead. Keys, JSON filter text and
 * optional pagination are forwarded as given, so their meaning is set by the service.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2020-09-18 11:19
    /// 描 述：Store_ChannelDetails
    /// </summary>
    public class StoreChannelDetailsBLL : StoreChannelDetailsIBLL
    {
        #region 获取数据
        /// <summary>
        /// One service instance serves all methods of this object. The service keeps only its fixed
        /// column list, so calls do not affect one another.
        /// </summary>
        StoreChannelDetailsService storeChannelDetailsService = new StoreChannelDetailsService();
        public IEnumerable<ChannelDetailsEntity> GetList(string queryJson)
        {
            try
            {
                return storeChannelDetailsService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // throw; keeps the original stack trace for exceptions that are already
                // ExceptionEx, so they are not wrapped again here.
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

        public IEnumerable<ChannelDetailsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeChannelDetailsService.GetPageList(pagination, queryJson);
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
        public ChannelDetailsEntity GetEntity(string keyValue)
        {
            try
            {
                return storeChannelDetailsService.GetEntity(keyValue);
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
        /// pagination defaults to null and is forwarded as is. Unlike GetList, the service version
        /// of this query leaves out soft-deleted rows.
        /// </summary>
        public IEnumerable<ChannelDetailsEntity> GetEntitiesByQuery(string queryJson, Pagination pagination = null)
        {
            try
            {
                return storeChannelDetailsService.GetEntitiesByQuery(queryJson, pagination);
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
        /// This is the service's soft delete. For a category 1 row it also marks rows with the same
        /// DataId under channels with the same ChannelCode.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeChannelDetailsService.DeleteEntity(keyValue);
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
        /// An empty or null keyValue means insert, and any other value updates that row. Both paths
        /// may also add or change rows of other channels.
        /// </summary>
        public void SaveEntity(string keyValue, ChannelDetailsEntity entity)
        {
            try
            {
                storeChannelDetailsService.SaveEntity(keyValue, entity);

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
        /// Unlike DeleteEntity, this removes rows outright. It returns true only when at least one
        /// row with this DataId was deleted.
        /// </summary>
        public bool DeleteEntityByDataId(string dataId)
        {
            try
            {
                return storeChannelDetailsService.DeleteEntityByDataId(dataId);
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
        /// page null means the list is returned unpaged.
        /// </summary>
        public IEnumerable<ResChannelDetailModel> GetWcfList(string queryJson, Pagination page = null)
        {
            try
            {
                return storeChannelDetailsService.GetWcfList(queryJson, page);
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
