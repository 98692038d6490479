/*
 * Business layer for activity records. Each public method passes its arguments unchanged to one
 * StoreSpecialMainService held in a field and returns that result. Every method follows the same
 * error rule: an ExceptionEx from below is rethrown as it is, so it is not wrapped twice, and any
 * other exception is converted through ExceptionEx.ThrowBusinessException and thrown. Reads cover
 * lists, pages, single records and the WCF-facing queries; writes cover deleting a record, saving
 * a main record, and saving a main record together with its style record.
 */
using Obmevex.Cache.Base;
using Obmevex.Cache.Factory;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Obmevex.DataBase.Repository;
using TALBEREN.Application.ToolEntity;


namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreSpecialMainBLL : StoreSpecialMainIBLL
    {
        /// <summary>
        /// One service per BLL instance. The service builds its column list in its constructor, so
        /// creating this object also prepares that SQL text.
        /// </summary>
        private StoreSpecialMainService storeSpecialMainService = new StoreSpecialMainService();
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SpecialMainEntity> GetList(string queryJson)
        {
            try
            {
                return storeSpecialMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace of an ExceptionEx.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // ThrowBusinessException builds the exception that is thrown here. The throw
                    // keyword lets the compiler see that the method never falls through without a
                    // value.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        /// <summary>
        /// Paged variant of GetList; the pagination object goes to the service untouched.
        /// </summary>
        public IEnumerable<SpecialMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeSpecialMainService.GetPageList(pagination, queryJson);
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
        /// 获取实体
        /// </summary>
        /// <returns></returns>
        public SpecialMainEntity GetEntity(string keyValue)
        {
            try
            {
                return storeSpecialMainService.GetEntity(keyValue);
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
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeSpecialMainService.DeleteEntity(keyValue);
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
        /// <returns></returns>
        public void SaveEntity(string keyValue, SpecialMainEntity entity)
        {
            try
            {
                // keyValue decides between update and insert in the service: an empty value means
                // a new record.
                storeSpecialMainService.SaveEntity(keyValue, entity);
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
        ///  保存主副表
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="entity"></param>
        public void SaveModel(string keyValue, SpecialMainModel entity)
        {
            try
            {
                // The service writes the main and style records in one transaction, so a failure
                // here means that neither write took effect.
                storeSpecialMainService.SaveModel(keyValue, entity);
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
        #region WCF服务接口

        /// <summary>
        /// 显示列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialMainEntity> GetWcfList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // The public signature puts queryJson first so that pagination can default to
                // null. The service takes the two arguments in the opposite order, and a null
                // pagination there means an unpaged query.
                return storeSpecialMainService.GetWcfList(pagination, queryJson);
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
        /// 条件查询
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public SpecialMainEntity GetEntityByQuery(string queryJson)
        {
            try
            {
                // Returns the first matching record or null. The service searches both the main
                // activity table and the custom activity table.
                return storeSpecialMainService.GetEntityByQuery(queryJson);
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
