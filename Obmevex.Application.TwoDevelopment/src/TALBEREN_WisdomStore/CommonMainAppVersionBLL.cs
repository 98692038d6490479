/*
 * Forwards every read and write for Common_MainAppVersion records to a CommonMainAppVersionService
 * and normalizes errors on the way out. Each public method wraps one service call in the same
 * try/catch. ExceptionEx instances are rethrown unchanged, and any other exception is converted by
 * ExceptionEx.ThrowBusinessException and thrown. The class holds only the service it creates, so
 * the service's results and side effects reach callers unchanged.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
        /// <summary>
        /// Implements CommonMainAppVersionIBLL purely by delegation; filtering, key generation and
        /// APK path resolution belong to the service.
        /// </summary>
        public class CommonMainAppVersionBLL : CommonMainAppVersionIBLL
        {
                /// <summary>
                /// Constructed with the BLL, so every BLL instance has its own service and column
                /// list.
                /// </summary>
                private CommonMainAppVersionService commonMainAppVersionService = new CommonMainAppVersionService();

                #region 获取数据
                /// <summary>
                /// Passes queryJson through untouched and returns the service's rows.
                /// </summary>
                public IEnumerable<CommonMainAppVersionEntity> GetList(string queryJson)
                {
                        try
                        {
                                return commonMainAppVersionService.GetList(queryJson);
                        }
                        catch (Exception ex)
                        {
                                // Rethrowing with a bare throw keeps the stack trace and avoids
                                // wrapping an ExceptionEx twice.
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
                /// A null pagination is allowed; the service then returns the filtered rows without
                /// paging.
                /// </summary>
                public IEnumerable<CommonMainAppVersionEntity> GetPageList(Pagination pagination, string queryJson)
                {
                        try
                        {
                                return commonMainAppVersionService.GetPageList(pagination, queryJson);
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
                /// Returns null when no row has this AppVersionId, because the service takes
                /// FirstOrDefault of its query.
                /// </summary>
                public CommonMainAppVersionEntity GetEntity(string keyValue)
                {
                        try
                        {
                                return commonMainAppVersionService.GetEntity(keyValue);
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
                /// The service deletes the rows whose AppVersionId equals keyValue.
                /// </summary>
                public void DeleteEntity(string keyValue)
                {
                        try
                        {
                                commonMainAppVersionService.DeleteEntity(keyValue);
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
                /// An empty or null keyValue makes the service insert under a new GUID; a non-empty
                /// one updates that row. Either way ApkUrl is resolved first.
                /// </summary>
                public void SaveEntity(string keyValue, CommonMainAppVersionEntity entity)
                {
                        try
                        {
                                commonMainAppVersionService.SaveEntity(keyValue, entity);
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
