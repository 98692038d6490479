/*
 * Exposes callback storage to callers by passing each call unchanged to one
 * CallBackComponentService instance held in a field. Every method wraps its call in the same
 * try/catch. An exception that is already an ExceptionEx is rethrown, and any other exception goes
 * to ExceptionEx.ThrowBusinessException, and whatever that returns is thrown. The service's two
 * stream methods catch exceptions inside their own bodies and report failure in the returned
 * TData. For those two methods, the catch blocks here only see what escapes the service.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using WeChatThirdPartyService;
using System.IO;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 回调存储
    /// </summary>
    public class CallBackComponentBLL : CallBackComponentIBLL
    {
        /// <summary>
        /// Created along with the BLL instance and reused by every method. The service's only field
        /// is its column list, which is set once in the service constructor, so nothing here
        /// changes between calls.
        /// </summary>
        private CallBackComponentService callBackComponentService = new CallBackComponentService();

        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CallBackComponentEntity> GetList(string queryJson)
        {
            try
            {
                return callBackComponentService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // The type test stops an exception that is already an ExceptionEx from being
                // wrapped a second time on its way up.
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
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页条件</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CallBackComponentEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return callBackComponentService.GetPageList(pagination, queryJson);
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
        /// 读取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CallBackComponentEntity GetEntity(string keyValue)
        {
            try
            {
                // The service reads this single entity through the WSDataLink repository, while
                // the two list methods above read through WSDBRead.
                return callBackComponentService.GetEntity(keyValue);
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
                // The service deletes by matching CallBackComponentId against keyValue.
                callBackComponentService.DeleteEntity(keyValue);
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
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体对象</param>
        public void SaveEntity(string keyValue, CallBackComponentEntity entity)
        {
            try
            {
                // A null or empty keyValue makes the service create and insert a new row. Any
                // other value makes it modify the entity with that key and update it.
                callBackComponentService.SaveEntity(keyValue, entity);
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
        /// 存储获取值
        /// </summary>
        /// <param name="inputStream">字符流</param>
        /// <returns></returns>
        public TData InsertEntity(Stream inputStream, WXPostModel wXPostModel)
        {
            try
            {
                // The service returns a TData for both outcomes: Tag 1 once the push is processed,
                // and Tag 0 with a message on failure. Callers must check Tag rather than wait for
                // an exception.
                return callBackComponentService.InsertEntity(inputStream, wXPostModel);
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
        /// 自定义业务处理
        /// </summary>
        /// <param name="inputStream">字符流</param>
        /// <returns></returns>
        public TData CustomMessageHandlerExecute(Stream inputStream, WXPostModel wXPostModel)
        {
            try
            {
                // Follows the same Tag/Message contract as InsertEntity, but the service parses
                // the push into typed request messages and dispatches on InfoType. In this method,
                // Tag 0 also covers a failed batch write.
                return callBackComponentService.CustomMessageHandlerExecute(inputStream, wXPostModel);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    // Rethrows the same ExceptionEx object rather than passing it through
                    // ThrowBusinessException.
                    throw ex;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
    }
}
