/*
 * Forwards every read and write for Common_AppUniVersion records to a CommonAppUniVersionService
 * and normalizes errors on the way out. Each public method makes one service call inside the same
 * try/catch. An exception that is already an ExceptionEx is rethrown unchanged; any other
 * exception is passed to ExceptionEx.ThrowBusinessException and the result is thrown. The class
 * keeps no state beyond the service it creates, so callers get the service's results exactly as
 * returned.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
        /// <summary>
        /// Implements CommonAppUniVersionIBLL purely by delegation: key handling, query filters and
        /// file-path resolution all happen in the service, not here.
        /// </summary>
        public class CommonAppUniVersionBLL : CommonAppUniVersionIBLL
        {
                /// <summary>
                /// Created together with the BLL instance, so each BLL owns its own service and
                /// that service's column list.
                /// </summary>
                private CommonAppUniVersionService commonAppUniVersionService = new CommonAppUniVersionService();

                #region 获取数据
                /// <summary>
                /// Passes queryJson on unchanged and returns the service's sequence as is.
                /// </summary>
                public IEnumerable<CommonAppUniVersionEntity> GetList(string queryJson)
                {
                        try
                        {
                                return commonAppUniVersionService.GetList(queryJson);
                        }
                        catch (Exception ex)
                        {
                                // A bare throw keeps the original stack trace, so an ExceptionEx
                                // raised in the service is not wrapped a second time.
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
                /// A null pagination is allowed; the service then runs the same filtered query
                /// without paging.
                /// </summary>
                public IEnumerable<CommonAppUniVersionEntity> GetPageList(Pagination pagination, string queryJson)
                {
                        try
                        {
                                return commonAppUniVersionService.GetPageList(pagination, queryJson);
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
                /// The result is null when no row has this AppUniVersionId, because the service
                /// returns FirstOrDefault of its query.
                /// </summary>
                public CommonAppUniVersionEntity GetEntity(string keyValue)
                {
                        try
                        {
                                return commonAppUniVersionService.GetEntity(keyValue);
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
                /// The service deletes the rows whose AppUniVersionId equals keyValue.
                /// </summary>
                public void DeleteEntity(string keyValue)
                {
                        try
                        {
                                commonAppUniVersionService.DeleteEntity(keyValue);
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
                /// With a null or empty keyValue the service inserts a new row under a fresh GUID;
                /// any other value updates the row with that key.
                /// </summary>
                public void SaveEntity(string keyValue, CommonAppUniVersionEntity entity)
                {
                        try
                        {
                                commonAppUniVersionService.SaveEntity(keyValue, entity);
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
