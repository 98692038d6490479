/*
 * Business layer for award logs that forwards every call, unchanged, to one StoreAwardLogService
 * held in a field. Each method wraps its call in the same handler: an ExceptionEx from below is
 * rethrown as is, and any other exception is passed to ExceptionEx.ThrowBusinessException and its
 * result thrown. No filtering, validation or transaction is added here; query strings, pagination
 * and entities reach the service exactly as given.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Application.Base.SystemModule;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 版 本：TALBEREN-V1
    /// 日 期：2021-09-18 14:09
    /// 描 述：兑奖日志
    /// </summary>
    public class StoreAwardLogBLL : StoreAwardLogIBLL
    {
        /// <summary>
        /// Created with the BLL; the service builds its column list in its own constructor, so each
        /// BLL instance holds a ready service of its own.
        /// </summary>
        private StoreAwardLogService storeAwardLogService = new StoreAwardLogService();

        #region 获取数据
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="queryJson">查询条件</param> 
        public IEnumerable<AwardLogEntity> GetList(string queryJson)
        {
            try
            {
                return storeAwardLogService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // throw; keeps the original stack trace, and wrapping applies only to exceptions
                // not already ExceptionEx, so an ExceptionEx raised by the service is not wrapped
                // a second time.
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
        /// 获取分页信息
        /// </summary>
        /// <param name="pagination">分页信息</param>
        /// <param name="queryJson">查询条件</param>
        public IEnumerable<AwardLogEntity> GetPageList(Obmevex.Util.Pagination pagination, string queryJson)
        {
            try
            {
                return storeAwardLogService.GetPageList(pagination, queryJson);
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
        public AwardLogEntity GetEntity(string keyValue)
        {
            try
            {
                return storeAwardLogService.GetEntity(keyValue);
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

        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="queryJson">查询条件</param> 
        public IEnumerable<AwardLogEntity> GetEntitiesByQuery(string queryJson)
        {
            try
            {
                return storeAwardLogService.GetEntitiesByQuery(queryJson);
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
        /// 大转盘获取兑奖次数
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public int GetStoreAwardLogNum(string queryJson)
        {
            try
            {
                return storeAwardLogService.GetStoreAwardLogNum(queryJson);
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
        #region 查询扩展方法

        /// <summary>
        /// 根据奖品获取兑奖统计
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResActivityAwardsModel> GetAwardsDrawNums(string queryJson)
        {
            try
            {
                return storeAwardLogService.GetAwardsDrawNums(queryJson);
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
        /// 获取兑换统计信息
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public ResAwardRedeemModel GetAwardRedeemModel(string queryJson)
        {
            try
            {
                return storeAwardLogService.GetResAwardRedeemModel(queryJson);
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
        /// Deletes the award-log row whose AwardLogId equals keyValue.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeAwardLogService.DeleteEntity(keyValue);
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
        /// The service updates when keyValue is non-empty and inserts otherwise.
        /// </summary>
        public void SaveEntity(string keyValue, AwardLogEntity entity)
        {
            try
            {
                storeAwardLogService.SaveEntity(keyValue, entity);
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
        /// The service writes the award log and the redemption log in one transaction; it skips
        /// either one it finds empty, and a failure in either rolls back both.
        /// </summary>
        public void SaveModel(AwardLogEntity awardLogEntity,RedemptionLogEntity redemptionLogEntity)
        {
            try
            {
                storeAwardLogService.SaveModel(awardLogEntity, redemptionLogEntity);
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
