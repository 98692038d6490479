/*
 * Business layer for the links between app versions and store customers. Every call goes straight
 * to one shared CommonAPPVersionLinkService, and errors are normalised on the way back. Each
 * wrapped method rethrows an ExceptionEx unchanged, so an exception the service already wrapped
 * keeps its stack. Any other exception is wrapped with ExceptionEx.ThrowBusinessException and then
 * thrown. GetEntityByField is the only method without a try block, so its exceptions reach the
 * caller exactly as the service raised them.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CommonAPPVersionLinkBLL : CommonAPPVersionLinkIBLL
    {
        /// <summary>
        /// The field is static, so one service instance serves every instance of this class; that
        /// service's own field is written only in its constructor.
        /// </summary>
        private static CommonAPPVersionLinkService commonAPPVersionLinkService = new CommonAPPVersionLinkService();

        #region 获取数据
        public IEnumerable<CommonAPPVersionLinkEntity> GetList(string queryJson)
        {
            try
            {
                return commonAPPVersionLinkService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // The service already turns its failures into ExceptionEx, so this test keeps them
                // from being wrapped a second time.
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
        public IEnumerable<CommonAPPVersionLinkEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return commonAPPVersionLinkService.GetPageList(pagination,queryJson);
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
        public CommonAPPVersionLinkEntity GetEntity(string keyValue)
        {
            try
            {
                return commonAPPVersionLinkService.GetEntity(keyValue);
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

        #region 表单
        /// <summary>
        /// Accepts any predicate over the entity; the service returns the first matching row, or
        /// null when nothing matches.
        /// </summary>
        public CommonAPPVersionLinkEntity GetEntityByField(Expression<Func<CommonAPPVersionLinkEntity,bool>>expression)
        {
            return commonAPPVersionLinkService.GetEntityByField(expression);
        }
        #endregion
        #region 提交数据
        public void DeleteEntity(string keyValue) 
        {
            try
            {
                 commonAPPVersionLinkService.DeleteEntity(keyValue);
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
        /// A null or empty keyValue makes the service create a new row with a fresh GUID key; any
        /// other value updates the row with that key.
        /// </summary>
        public void SaveEntity(string keyValue,CommonAPPVersionLinkEntity entity)
        {
            try
            {
                 commonAPPVersionLinkService.SaveEntity(keyValue,entity);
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
