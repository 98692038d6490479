/*
 * Business layer for LimitProductsEntity records that forwards each call to
 * StoreLimitProductsService and returns its result unchanged. Besides single-record reads, delete
 * and save, it offers batch insert, batch edit with a specialMainId, and batch delete by a list of
 * keys. Every method handles errors the same way. An ExceptionEx is rethrown with its stack trace
 * intact, and any other exception goes through ExceptionEx.ThrowBusinessException. Nothing is
 * checked here, so null or empty arguments reach the service as given.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;
using TALBEREN.Application.ToolEntity;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：限购业务抽象层
    /// </summary>
    public class StoreLimitProductsBLL : StoreLimitProductsIBLL
    {
        /// <summary>
        /// One service instance lives as long as this BLL object and is shared by every method.
        /// </summary>
        private StoreLimitProductsService storeLimitProductsService = new StoreLimitProductsService();
        #region 获取数据

        /// <summary>
        /// 获取限购列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LimitProductsEntity> GetList(string queryJson)
        {
            try
            {
                // queryJson is passed through unparsed. How it filters is decided by the service.
                return storeLimitProductsService.GetList(queryJson);
            }
            catch (ExceptionEx)
            {
                // This clause must come before the general Exception clause. Placed after it, the
                // clause would be unreachable, and C# rejects that.
                throw;
            }
            catch (Exception ex)
            {
                // Wrapped once here, so only failures that were not already an ExceptionEx take
                // the business-layer form.
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取限购分页
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LimitProductsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The pagination object and queryJson are both forwarded as received.
                return storeLimitProductsService.GetPageList(pagination, queryJson);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取限购实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public LimitProductsEntity GetEntity(string keyValue)
        {
            try
            {
                return storeLimitProductsService.GetEntity(keyValue);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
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
                storeLimitProductsService.DeleteEntity(keyValue);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, LimitProductsEntity entity)
        {
            try
            {
                // Whether keyValue leads to an insert or an update is left to the service.
                storeLimitProductsService.SaveEntity(keyValue, entity);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        #endregion

        #region 扩展接口
        /// <summary>
        /// 批量新增
        /// </summary>
        /// <param name="list"></param>
        public void InsertEntityList(List<LimitProductsEntity> list)
        {
            try
            {
                // The whole list goes to the service in one call. Nothing is filtered or split
                // here.
                storeLimitProductsService.InsertEntityList(list);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="list"></param>
        /// <param name="specialMainId"></param>
        public void EditEntityList(List<LimitProductsEntity> list,string specialMainId)
        {
            try
            {
                // list and specialMainId are forwarded together. How they relate is handled by the
                // service.
                storeLimitProductsService.EditEntityList(list, specialMainId);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="list">主键集合</param>
        public void DeleteEntityList(List<string> list)
        {
            try
            {
                // The list holds primary keys, not entities.
                storeLimitProductsService.DeleteEntityList(list);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        #endregion
    }
}
