/*
 * Business layer for raffle activities: each method passes its arguments unchanged to one
 * StoreRaffleActivityService instance and returns that result. All methods share one error rule:
 * an exception that is already an ExceptionEx is rethrown with throw; so its type and stack trace
 * are kept, and any other exception is handed to ExceptionEx.ThrowBusinessException and what that
 * returns is thrown instead. No validation or transaction handling happens here; the service
 * builds the SQL and runs the transactions.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 活动标识
    /// Store_RaffleActivity
    /// </summary>
    public class StoreRaffleActivityBLL : StoreRaffleActivityIBLL
    {
        /// <summary>
        /// Created with each BLL object and used by every method, so the column list the service
        /// builds in its constructor is shared by all calls on this object.
        /// </summary>
        StoreRaffleActivityService storeRaffleActivityService = new StoreRaffleActivityService();

        /// <summary>
        /// 查询符合条件实体集
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<RaffleActivityEntity> GetList(string queryJson)
        {
            try
            {
                // With an empty queryJson the service adds no filter and returns every activity
                // row.
                return storeRaffleActivityService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Plain throw; keeps an error that is already an ExceptionEx from being wrapped a
                // second time; every method below repeats this rule.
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
        /// 查询符合条件列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<RaffleActivityEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Rows come back one page at a time, as set by pagination.
                return storeRaffleActivityService.GetPageList(pagination, queryJson);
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


        public RaffleActivityEntity GetEntity(string keyValue)
        {
            try
            {
                // keyValue is an ActivityId, the same value DeleteEntity matches on.
                return storeRaffleActivityService.GetEntity(keyValue);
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

        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResRaffleActivityModel> GetEntitiesByQuery(string queryJson, Pagination pagination = null)
        {
            try
            {
                // When pagination is left null the service returns every matching row unpaged;
                // each row also carries the computed ActivityStatus and ActivityStatusMsg.
                return storeRaffleActivityService.GetEntitiesByQuery(queryJson, pagination);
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

        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes the rows whose ActivityId equals keyValue.
                storeRaffleActivityService.DeleteEntity(keyValue);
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

        public void SaveEntity(string keyValue, RaffleActivityEntity entity)
        {
            try
            {
                // A null or empty keyValue inserts the entity under a new GUID; any other value is
                // written into entity.ActivityId and the row is updated.
                storeRaffleActivityService.SaveEntity(keyValue, entity);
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

        public void SaveModel(string keyValue, ResRaffleActivityEntity resRaffleActivityEntity)
        {
            try
            {
                // Writes the activity, its awards and its tasks in one transaction; a non-empty
                // keyValue selects the update path.
                storeRaffleActivityService.SaveModel(keyValue, resRaffleActivityEntity);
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

        public void UpdateBatch(List<RaffleActivityEntity> updateActivityEntities, List<RedemptionLogEntity> redemptionLogEntities = null)
        {
            try
            {
                // Activities without an ActivityId are inserted and the rest updated, together
                // with the redemption logs, in one transaction; the new ids are set on the
                // caller's own objects.
                storeRaffleActivityService.UpdateBatch(updateActivityEntities, redemptionLogEntities);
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
