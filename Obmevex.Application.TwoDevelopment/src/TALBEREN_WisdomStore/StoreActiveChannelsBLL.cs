/*
 * Passes each read and write for virtual activity channels straight to a single
 * StoreActiveChannelsService and adds only error handling. Every method calls the service method
 * of the same name with the same arguments and returns its result unchanged. An ExceptionEx thrown
 * below is rethrown as it is. Any other exception is handed to ExceptionEx.ThrowBusinessException,
 * and what that returns is thrown instead.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreActiveChannelsBLL : StoreActiveChannelsIBLL
    {
        /// <summary>
        /// This is the only state in the class. Each BLL instance creates and owns one service, and
        /// every method calls through it.
        /// </summary>
        private StoreActiveChannelsService storeActiveChannelsService = new StoreActiveChannelsService();
        #region 获取数据

        public IEnumerable<ActiveChannelsEntity> GetList(string queryJson)
        {
            try
            {
                return storeActiveChannelsService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // throw; keeps the original stack trace for errors that are already ExceptionEx.
                // Every method in this class handles errors the same way.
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

        public IEnumerable<ActiveChannelsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeActiveChannelsService.GetPageList(pagination, queryJson);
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
        public ActiveChannelsEntity GetEntity(string keyValue)
        {
            try
            {
                  // The service returns null, not an error, when no channel has this id.
                  return storeActiveChannelsService.GetEntity(keyValue);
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

        public IEnumerable<ActiveChannelsEntity> GetEntitiesByQuery(string queryJson)
        {
            try
            {
                return storeActiveChannelsService.GetEntitiesByQuery(queryJson);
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

        public IEnumerable<ChannelDetailsEntity> GetChannelDetails(string queryJson)
        {
            try
            {
                return storeActiveChannelsService.GetChannelDetails(queryJson);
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
        /// Removes the channel row only. Its Store_ChannelDetails rows are left as they are.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeActiveChannelsService.DeleteEntity(keyValue);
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
        /// The service calls entity.Modify with the key when keyValue is non-empty, or
        /// entity.Create when it is empty, before writing the row.
        /// </summary>
        public void SaveEntity(string keyValue, ActiveChannelsEntity entity)
        {
            try
            {
                storeActiveChannelsService.SaveEntity(keyValue, entity);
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
        /// Rows come back mapped to ResActiveChannelModel. When CustomerId is given, the service
        /// merges that customer's channels with platform channels.
        /// </summary>
        public IEnumerable<ResActiveChannelModel> GetWcfList(string queryJson)
        {
            try
            {
                return storeActiveChannelsService.GetWcfList(queryJson);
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
        /// <param name="KeyValue">主键</param>
        /// <param name="entity">实体对象</param>
        public void SaveModel( string keyValue, ActiveChannelsEntity entity,ChannelDetailsEntity channelDetailsEntity=null,List<ChannelDetailsEntity> channelDetails=null, List<ChannelDetailsEntity> updateDetails = null, List<ActiveChannelsEntity> activeChannels = null)
        {
            try
            {
                // Every optional argument is forwarded as given, including null. The service skips
                // null or empty arguments and runs the remaining writes in one transaction,
                // rolling all of them back if any write fails.
                storeActiveChannelsService.SaveModel(keyValue, entity, channelDetailsEntity, channelDetails, updateDetails, activeChannels);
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
