/*
 * Business-layer wrapper for account registration records. Each public method passes its arguments
 * straight to one ClientAccountRegService instance and returns its result unchanged. The only
 * logic it adds is exception shaping, done the same way in every method. Callers receive either an
 * ExceptionEx raised below or the exception that ExceptionEx.ThrowBusinessException returns.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class ClientAccountRegBLL : ClientAccountRegIBLL
    {
        /// <summary>
        /// Created with the object and reused by every call; the class holds no other state.
        /// </summary>
        private ClientAccountRegService clientAccountRegService = new ClientAccountRegService();
        #region 获取数据

        public IEnumerable<AccountRegEntity> GetList(string queryJson)
        {
            try
            {
                return clientAccountRegService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // ExceptionEx instances are rethrown with throw; so their stack trace is kept and
                // they are not wrapped twice. Any other exception is passed to
                // ThrowBusinessException and the value it returns is thrown. The other four
                // methods repeat this pattern.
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
        public IEnumerable<AccountRegEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return clientAccountRegService.GetPageList(pagination, queryJson);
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
        public AccountRegEntity GetEntity(string keyValue)
        {
            try
            {
                return clientAccountRegService.GetEntity(keyValue);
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

        public void DeleteEntity(string keyValue)
        {
            try
            {
                clientAccountRegService.DeleteEntity(keyValue);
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
        /// Whether this inserts or updates is decided by the service from keyValue; nothing is
        /// checked here.
        /// </summary>
        public void SaveEntity(string keyValue, AccountRegEntity entity)
        {
            try
            {
                clientAccountRegService.SaveEntity(keyValue, entity);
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
