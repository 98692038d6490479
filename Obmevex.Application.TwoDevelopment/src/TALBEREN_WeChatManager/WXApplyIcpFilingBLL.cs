/*
 * Passes ICP filing queries, deletes and saves straight to WXApplyIcpFilingService, one call per
 * public method, with no logic of its own. Every method uses the same catch: an exception that is
 * already an ExceptionEx is rethrown with its stack intact. Any other exception is handed to
 * ExceptionEx.ThrowBusinessException, and its return value is thrown. The service is created per
 * BLL object in a field initializer; no other state is kept, and the methods have no required call
 * order.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using Obmevex.DataBase.Repository;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 描 述：WXApplyIcpFiling
    /// </summary>
    public class WXApplyIcpFilingBLL : WXApplyIcpFilingIBLL
    {
        /// <summary>
        /// The service keeps its column list in fieldSql, set in its constructor, so this one
        /// instance is reused by every call on this BLL object.
        /// </summary>
        private WXApplyIcpFilingService wXApplyIcpFilingService = new WXApplyIcpFilingService();

        #region 获取数据

        /// <summary>
        /// 获取WXApplyIcpFiling列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ApplyIcpFilingEntity> GetList(string queryJson)
        {
            try
            {
                return wXApplyIcpFilingService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    // A bare throw preserves the original stack trace and keeps an ExceptionEx
                    // from being wrapped again.
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        /// <summary>
        /// 获取WXApplyIcpFiling列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ApplyIcpFilingEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The service filters only on APPMainId and IcpFilingId taken from queryJson. A
                // null pagination makes it return every matching row instead of a single page.
                return wXApplyIcpFilingService.GetPageList(pagination,queryJson);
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
        /// 获取WXApplyIcpFiling列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ApplyIcpFilingEntity> GetNewPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Unlike GetPageList, the service query starts from the app records through a
                // RIGHT JOIN, so an app with no filing still yields a row with empty filing
                // columns. Its queryJson also accepts BeianStatus, FaceStatus and keyword filters.
                return wXApplyIcpFilingService.GetNewPageList(pagination, queryJson);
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
        /// 获取WXApplyIcpFiling实体
        /// </summary>
        /// <returns></returns>
        public ApplyIcpFilingEntity GetEntity(string keyValue)
        {
            try
            {
                // The service reads by primary key through the WSDataLink connection, not the
                // WSDBRead connection used by the list queries.
                return wXApplyIcpFilingService.GetEntity(keyValue);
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
        /// The service returns the first row matching the APPMainId and IcpFilingId filter, or null
        /// when none match. With an empty queryJson no filter is added, so the first row of the
        /// table comes back.
        /// </summary>
        public ApplyIcpFilingEntity GetEntityByQuery(string queryJson)
        {
            try
            {
                return wXApplyIcpFilingService.GetEntityByQuery(queryJson);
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
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The service deletes the rows whose IcpFilingId equals keyValue.
                wXApplyIcpFilingService.DeleteEntity(keyValue);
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
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ApplyIcpFilingEntity entity)
        {
            try
            {
                // In the service, a non-empty keyValue leads to entity.Modify and an update. A
                // null or empty keyValue leads to entity.Create and an insert.
                wXApplyIcpFilingService.SaveEntity(keyValue, entity);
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
