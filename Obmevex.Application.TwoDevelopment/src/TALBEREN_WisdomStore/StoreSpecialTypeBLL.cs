/*
 * Business layer for special-type records, implementing StoreSpecialTypeIBLL by passing each call
 * to one StoreSpecialTypeService instance. It adds no rules of its own, only exception mapping: an
 * ExceptionEx passes through unchanged, and anything else is wrapped with ThrowBusinessException.
 * Because the service already turns its own failures into ExceptionEx, service errors normally
 * reach callers unwrapped by this layer.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：专题专馆分类
    /// </summary>
    public class StoreSpecialTypeBLL : StoreSpecialTypeIBLL
    {
        /// <summary>
        /// Created once per BLL instance and reused by every call. The service's only field is its
        /// column list, so no per-call state carries over.
        /// </summary>
        private StoreSpecialTypeService storeSpecialTypeService = new StoreSpecialTypeService();

        #region 获取数据
        /// <summary>
        /// Returns the service's unpaged list for queryJson; an empty query returns every row.
        /// </summary>
        public IEnumerable<SpecialTypeEntity> GetList(string queryJson)
        {
            try
            {
                return storeSpecialTypeService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An error the service has already turned into ExceptionEx goes straight through;
                // only an exception that is not an ExceptionEx is wrapped as a business exception.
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
        /// Same as GetList, but returns only the requested page.
        /// </summary>
        public IEnumerable<SpecialTypeEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeSpecialTypeService.GetPageList(pagination, queryJson);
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
        /// Returns the row with this key, or null when none matches.
        /// </summary>
        public SpecialTypeEntity GetEntity(string keyValue)
        {
            try
            {
                return storeSpecialTypeService.GetEntity(keyValue);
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
        /// Removes only the type row; its detail rows are not touched.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeSpecialTypeService.DeleteEntity(keyValue);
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
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, SpecialTypeEntity entity)
        {
            try
            {
                // Writes the type row alone; use SaveModel when the related detail row must be
                // kept in step.
                storeSpecialTypeService.SaveEntity(keyValue, entity);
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
        public void SaveModel(string keyValue, SpecialTypeEntity entity)
        {
            try
            {
                // Saves the type row and adds, replaces or updates its related detail rows in one
                // transaction.
                storeSpecialTypeService.SaveModel(keyValue, entity);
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



        #region 公共方法
        /// <summary>
        /// 获取-专题类型表列表-By专题主键
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ResSpecialTypeModel> GetWcfList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // This method takes queryJson first with an optional pagination, while the service
                // takes them the other way round; leaving pagination null gives an unpaged list.
                return storeSpecialTypeService.GetWcfList(pagination, queryJson);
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
        public ResSpecialTypeModel GetEntityByQuery(string queryJson)
        {
            try
            {
                // Returns the matching row with the lowest SortCode, or null when nothing matches.
                return storeSpecialTypeService.GetEntityByQuery(queryJson);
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
