/*
 * Forwards supplier reads and writes to V1SupplierService, one call per method, and adds no logic
 * of its own. Each method wraps its single service call in the same catch. An exception that is
 * already an ExceptionEx passes through unchanged. Any other exception is handed to
 * ExceptionEx.ThrowBusinessException, and whatever that returns is thrown instead. Each BLL object
 * builds its own service in a field initializer, keeps no other state, and its methods can be
 * called in any order.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    /// <summary>
    /// 描 述：供应商
    /// </summary>
    public class V1SupplierBLL : V1SupplierIBLL
    {
        /// <summary>
        /// Created once per BLL object and used by every method below, so this reference is the
        /// only state the class holds.
        /// </summary>
        private V1SupplierService v1SupplierService = new V1SupplierService();

        #region 获取数据

        /// <summary>
        /// 获取供应商列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<supplierEntity> GetList(string queryJson) 
        {
            try
            {
                return v1SupplierService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    // The bare throw keeps the original stack trace of an exception that is
                    // already an ExceptionEx, so it is not converted a second time.
                    throw;
                }
                else
                {
                    // Any other exception, for example a database error raised inside the service,
                    // is passed in as the argument, and the value returned by
                    // ThrowBusinessException is what the caller receives.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取供应商列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<supplierEntity> GetPageList(Pagination pagination, string queryJson) 
        {
            try
            {
                // Both pagination and queryJson reach the service untouched; parsing the filter
                // and applying the page both happen there.
                return v1SupplierService.GetPageList(pagination,queryJson);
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
        /// 获取供应商实体
        /// </summary>
        /// <returns></returns>
        public supplierEntity GetEntity(string keyValue) 
        {
            try
            {
                return v1SupplierService.GetEntity(keyValue);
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
        /// This second overload passes a login name and a numeric user type to the service overload
        /// with the same parameters and returns its supplierEntity, with no checks of its own.
        /// </summary>
        public supplierEntity GetEntity(string LoginName, int UserType)
        {
            try
            {
                return v1SupplierService.GetEntity(LoginName, UserType);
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
                // The key string goes to the service exactly as given; nothing in this layer
                // inspects or validates it first.
                v1SupplierService.DeleteEntity(keyValue);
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
        public void SaveEntity(string keyValue, supplierEntity entity) 
        {
            try
            {
                // The service receives both arguments unchanged, so any choice between inserting
                // and updating is made there, not here.
                v1SupplierService.SaveEntity(keyValue,entity);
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
