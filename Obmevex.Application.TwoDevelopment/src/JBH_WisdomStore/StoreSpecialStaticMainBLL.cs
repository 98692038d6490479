/*
 * A business layer for special-static main records that forwards each call to one
 * StoreSpecialStaticMainService instance and adds no query or save logic of its own. Every method
 * follows the same error rule. An exception already of type ExceptionEx is rethrown with throw;,
 * which keeps its stack trace. Any other exception is wrapped through
 * ExceptionEx.ThrowBusinessException, so when the service's own wrapper produces an ExceptionEx,
 * it passes through here without being wrapped a second time.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreSpecialStaticMainBLL : StoreSpecialStaticMainIBLL
    {
        /// <summary>
        /// Each BLL builds its own service, whose constructor only prepares the column list its
        /// queries share.
        /// </summary>
        private StoreSpecialStaticMainService storeSpecialStaticMainService = new StoreSpecialStaticMainService();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<SpecialStaticMainEntity> GetList(string queryJson)
        {
            try
            {
                // Returns non-deleted rows, filtered by whichever JSON keys the service reads,
                // such as EnabledMark, CustomerId and Keyword.
                return storeSpecialStaticMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Only exceptions outside the ExceptionEx family are turned into business
                // exceptions; the same check is repeated in every method below.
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
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<SpecialStaticMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The service pages the result when pagination is non-null; a null pagination
                // yields the whole filtered list.
                return storeSpecialStaticMainService.GetPageList(pagination, queryJson);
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
        public SpecialStaticMainEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the record up by primary key on the WSDataLink connection, not on the
                // WSDBRead one that the list queries use.
                return storeSpecialStaticMainService.GetEntity(keyValue);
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
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletion goes straight to the repository by key; DeleteMark is not involved.
                storeSpecialStaticMainService.DeleteEntity(keyValue);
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
        /// 保存实体数据（普通增删改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, SpecialStaticMainEntity entity)
        {
            try
            {
                // An empty keyValue means an insert with a fresh key and creation audit; a
                // non-empty one means an update of that key.
                storeSpecialStaticMainService.SaveEntity(keyValue, entity);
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
        /// 保存实体数据（有事务）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void SaveModel(string keyValue, SpecialStaticMainModel entity)
        {
            try
            {
                // The service writes the main record and its details in one transaction and rolls
                // back before the exception reaches this catch.
                storeSpecialStaticMainService.SaveModel(keyValue, entity);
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
        /// 获取进行中活动的配置链接 for wcf发布
        /// </summary>
        public IEnumerable<ResSpecialStaticMainModel> GetWcfList(string queryJson
            , Pagination pagination = null)
        {
            try
            {
                // The arguments are passed to the service in reversed order; leaving pagination
                // null returns the full unpaged list.
                return storeSpecialStaticMainService.GetWcfList(pagination, queryJson);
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
        /// Returns the first record matching the query, or null when nothing matches; with a
        /// ChannelCode the match goes through the channel tables, and SortCode comes from the
        /// channel.
        /// </summary>
        public SpecialStaticMainEntity GetEntityByQuery(string queryJson)
        {
            try
            {
                return storeSpecialStaticMainService.GetEntityByQuery(queryJson);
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
    }
}
