/*
 * Passes every read and write for Common_AppVersionLog records to a CommonAppVersionLogService and
 * normalizes errors on the way out. Each public method makes one service call inside an identical
 * try/catch. An ExceptionEx is rethrown unchanged, while any other exception goes through
 * ExceptionEx.ThrowBusinessException and the result is thrown. The only state is the service the
 * class creates, so results reach callers exactly as the service returns them.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
        /// <summary>
        /// Implements CommonAppVersionLogIBLL by delegation only; stamping of keys, dates and users
        /// is done by the service and entity, not here.
        /// </summary>
        public class CommonAppVersionLogBLL : CommonAppVersionLogIBLL
        {
                /// <summary>
                /// Each BLL instance constructs its own service, which builds its column list in
                /// its constructor.
                /// </summary>
                private CommonAppVersionLogService commonAppVersionLogService = new CommonAppVersionLogService();

                #region 获取数据
                /// <summary>
                /// Hands queryJson to the service unchanged and returns the service's sequence.
                /// </summary>
                public IEnumerable<CommonAppVersionLogEntity> GetList(string queryJson)
                {
                        try
                        {
                                return commonAppVersionLogService.GetList(queryJson);
                        }
                        catch (Exception ex)
                        {
                                // A bare throw preserves the original stack trace and keeps an
                                // ExceptionEx from being wrapped again.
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
                /// Forwards both arguments to the service's paged query.
                /// </summary>
                public IEnumerable<CommonAppVersionLogEntity> GetPageList(Pagination pagination, string queryJson)
                {
                        try
                        {
                                return commonAppVersionLogService.GetPageList(pagination, queryJson);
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
                /// Returns whatever the service's lookup by keyValue produces, which goes through
                /// WSDataLink rather than WSDBRead.
                /// </summary>
                public CommonAppVersionLogEntity GetEntity(string keyValue)
                {
                        try
                        {
                                return commonAppVersionLogService.GetEntity(keyValue);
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
                /// The service deletes the rows whose AppVersionLogId equals keyValue.
                /// </summary>
                public void DeleteEntity(string keyValue)
                {
                        try
                        {
                                commonAppVersionLogService.DeleteEntity(keyValue);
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
                /// With an empty or null keyValue the service inserts after stamping the creation
                /// date and the logged-in user's id; otherwise it updates the row with that key.
                /// </summary>
                public void SaveEntity(string keyValue, CommonAppVersionLogEntity entity)
                {
                        try
                        {
                                commonAppVersionLogService.SaveEntity(keyValue, entity);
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
