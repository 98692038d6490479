/*
 * Business layer for the channel-detail extension rows: each public method forwards its arguments
 * unchanged to one StoreChannelDetailsExpandService and returns that call's result. Errors that
 * are already ExceptionEx are rethrown as they are. Any other exception from the service is
 * wrapped with ThrowBusinessException before it reaches the caller.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 功能：门店端多条数据扩展接口业务实现
    /// 日期：2023/2/24
    /// </summary>
    public class StoreChannelDetailsExpandBLL : StoreChannelDetailsExpandIBLL
    {
        /// <summary>
        /// Created once per BLL instance and shared by all its methods. Its only field is the
        /// column list fixed in its constructor, so calls do not depend on each other's order.
        /// </summary>
        StoreChannelDetailsExpandService storeChannelDetailsExpandService = new StoreChannelDetailsExpandService();
        #region 获取数据
        /// <summary>
        /// queryJson is passed through as is. The service reads its SpecialMainId and CustomerId
        /// keys.
        /// </summary>
        public IEnumerable<ChannelDetailsExpandEntity> GetList(string queryJson)
        {
            try
            {
                return storeChannelDetailsExpandService.GetList(queryJson);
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
        /// A null pagination makes the service return the whole filtered list instead of one page.
        /// queryJson may carry a ChannelDetailId filter.
        /// </summary>
        public IEnumerable<ChannelDetailsExpandEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeChannelDetailsExpandService.GetPageList(pagination, queryJson);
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
        /// Looks up a single row by its primary key value.
        /// </summary>
        public ChannelDetailsExpandEntity GetEntity(string keyValue)
        {
            try
            {
                return storeChannelDetailsExpandService.GetEntity(keyValue);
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
        /// Removes the row whose ChannelDetailsExpandId equals keyValue.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeChannelDetailsExpandService.DeleteEntity(keyValue);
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
        /// A null or empty keyValue makes the service create a new row with a fresh GUID id. Any
        /// other value updates the row with that id.
        /// </summary>
        public void SaveEntity(string keyValue, ChannelDetailsExpandEntity entity)
        {
            try
            {
                storeChannelDetailsExpandService.SaveEntity(keyValue, entity);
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
        /// Each entity gets a new id and creation time in the service before insertion. Returns
        /// true when at least one row was inserted.
        /// </summary>
        public bool InsertEntity(List<ChannelDetailsExpandEntity> entitys)
        {
            try
            {
                return storeChannelDetailsExpandService.InsertEntity(entitys);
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
        /// Runs in its own transaction inside the service. Returns false when no row had that
        /// ChannelDetailId.
        /// </summary>
        public bool DeleteEntityByChannelDetailId(string channelDetailId)
        {
            try
            {
                return storeChannelDetailsExpandService.DeleteEntityByChannelDetailId(channelDetailId);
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
        /// Deletes the given entities through the repository. Returns true when at least one row
        /// was removed.
        /// </summary>
        public bool DeleteEntityByEntityList(List<ChannelDetailsExpandEntity> entitys)
        {
            try
            {
                return storeChannelDetailsExpandService.DeleteEntityByEntityList(entitys);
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
