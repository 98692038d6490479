/*
 * Business layer for activity prizes. Each public method hands its arguments unchanged to one
 * StoreActivityPrizeService object and returns what that service returns. No checks, caching or
 * call order are added here. Every method handles errors the same way: an exception that is
 * already an ExceptionEx is rethrown as it is, and any other exception is passed to
 * ExceptionEx.ThrowBusinessException and the value it returns is thrown. Any rule about keys,
 * query JSON or paging is left to the service.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using TALBEREN.Application.ToolEntity;
using Obmevex.Util;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

///描  述：活动奖品表
namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary> 活动奖品表 </summary>
    public class StoreActivityPrizeBLL : StoreActivityPrizeIBLL
    {
        /// <summary>
        /// Created with each StoreActivityPrizeBLL object, so every BLL instance has its own
        /// service instance. No method replaces it.
        /// </summary>
        private StoreActivityPrizeService storeActivityPrizeService = new StoreActivityPrizeService();

        #region 获取数据

        /// <summary>
        /// 活动奖品表列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityPrizeEntity> GetList(string queryJson)
        {
            // The try/catch in this method is repeated in every method of the class. Only the
            // service call inside it changes.
            try
            {
                return storeActivityPrizeService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // A bare throw rethrows an ExceptionEx with its original stack trace, so an error
                // already wrapped lower down is not wrapped a second time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // ThrowBusinessException returns the exception to raise, and the throw here
                    // raises it. Because of that, the compiler sees this path end without a return
                    // value.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 活动奖品表列表(带分页)
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityPrizeEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Both the pagination object and the query JSON are passed through untouched.
                // Paging and filtering happen in the service.
                return storeActivityPrizeService.GetPageList(pagination, queryJson);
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
        /// 实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ActivityPrizeEntity GetEntity(string keyValue)
        {
            try
            {
                // keyValue is passed as given. A null or unknown key is not checked at this layer.
                return storeActivityPrizeService.GetEntity(keyValue);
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
        /// 根据条件查询奖品内容
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination">分页实体，如果为空则查询全部</param>
        /// <returns>返回查询集合</returns>
        public IEnumerable<ResActivityPrizeModel> GetEntitiesByQuery(string queryJson, Pagination pagination = null)
        {
            try
            {
                // pagination defaults to null, and the doc comment says a null pagination means
                // all matches are wanted. The null is passed through unchanged.
                return storeActivityPrizeService.GetEntitiesByQuery(queryJson, pagination);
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
                // The delete is passed straight to the service, and no existence check is made
                // first.
                storeActivityPrizeService.DeleteEntity(keyValue);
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
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体类</param>
        public void SaveEntity(string keyValue, ActivityPrizeEntity entity)
        {
            try
            {
                // This layer does not decide whether keyValue means insert or update. Both
                // arguments go straight to the service.
                storeActivityPrizeService.SaveEntity(keyValue, entity);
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
        /// 新增活动奖品表
        /// </summary>
        /// <param name="activityPrizeList">列表</param> 
        public void SaveModels(List<ActivityPrizeEntity> activityPrizeList)
        {
            try
            {
                // The whole list goes to the service in one call. A null or empty list is not
                // filtered out here.
                storeActivityPrizeService.SaveModels(activityPrizeList);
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
