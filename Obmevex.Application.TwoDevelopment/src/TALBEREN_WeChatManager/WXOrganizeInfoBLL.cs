/*
 * A business layer for organize-info records that forwards every call unchanged to one
 * WXOrganizeInfoService, implementing WXOrganizeInfoIBLL. It adds no checks or transformations of
 * its own. Its only work is exception handling: an ExceptionEx from the service passes through as
 * is, and any other exception is wrapped by ExceptionEx.ThrowBusinessException. Reads, paging, key
 * and query lookups, deletes and saves all follow this same path.
 */
using Obmevex.Application.Organization;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2025-05-31 13:37
    /// 描 述：业务逻辑类:主体信息
    /// </summary>
    public class WXOrganizeInfoBLL : WXOrganizeInfoIBLL
    {
        #region 私有成员
        /// <summary>
        /// Created along with the BLL and held for its lifetime. All six methods share this one
        /// service instance.
        /// </summary>
        private WXOrganizeInfoService wXOrganizeInfoService = new WXOrganizeInfoService();

        #endregion

        #region 获取数据
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="queryJson">查询参数json</param>
        /// <returns></returns>
        public IEnumerable<OrganizeInfoEntity> GetList(string queryJson)
        {
            try
            {
                // Results are returned as the service gives them, including an empty list when no
                // row matches.
                return wXOrganizeInfoService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // The service already turns its own failures into ExceptionEx, so those pass
                // through here without a second, business-level wrapper.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Only exceptions that arrive as something other than ExceptionEx are wrapped
                    // here.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数json</param>
        /// <returns></returns>
        public IEnumerable<OrganizeInfoEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Pagination is passed straight through; a null value makes the service return the
                // full filtered list.
                return wXOrganizeInfoService.GetPageList(pagination, queryJson);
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
        public OrganizeInfoEntity GetEntity(string keyValue)
        {
            try
            {
                // Returns whatever the service's key lookup on WSDataLink yields.
                return wXOrganizeInfoService.GetEntity(keyValue);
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
        /// <param name="queryJson">查询参数json</param>
        /// <returns></returns>
        public OrganizeInfoEntity GetEntityByQuery(string queryJson)
        {
            try
            {
                // Returns the first matching row, or null when nothing matches.
                return wXOrganizeInfoService.GetEntityByQuery(queryJson);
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
                // The service deletes rows whose OrganizeInfoId equals keyValue.
                wXOrganizeInfoService.DeleteEntity(keyValue);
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
        /// <param name="entity">实体对象</param>
        public void SaveEntity(string keyValue, OrganizeInfoEntity entity)
        {
            try
            {
                // The service chooses insert or update by whether keyValue is null or empty.
                wXOrganizeInfoService.SaveEntity(keyValue, entity);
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
