/*
 * Business layer for functional config rows: every method forwards straight to one
 * StoreFunctionalConfigService instance and adds only exception handling. An exception that is
 * already an ExceptionEx is rethrown unchanged, so its original wrapping survives. Any other
 * exception is wrapped by ExceptionEx.ThrowBusinessException in the list, entity and save methods,
 * and by ThrowServiceException in the two methods that return FunctionalModule rows. No state is
 * shared beyond that one service instance.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections.Generic;


namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreFunctionalConfigBLL : StoreFunctionalConfigIBLL
    {
        /// <summary>
        /// Created once per BLL object; the service's only state is its fixed column list, so one
        /// instance serves every call.
        /// </summary>
        private StoreFunctionalConfigService storeFunctionalConfigService = new StoreFunctionalConfigService();
        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<FunctionalConfigEntity> GetList(string queryJson)
        {
            // The service's GetList builds its SQL without reading queryJson, so this returns
            // every row of the table whatever filter is passed.
            try
            {
                return storeFunctionalConfigService.GetList(queryJson);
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
        /// 获取
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<FunctionalConfigEntity> GetPageList(Pagination pagination, string queryJson)
        {
            // The recognised filters are keyword, matched as a substring of the entry code,
            // function code or function name, and ModuleConfigId, matched exactly; pagination is
            // handed to the repository unchanged.
            try
            {
                return storeFunctionalConfigService.GetPageList(pagination, queryJson);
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
        /// 实体Bean
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public FunctionalConfigEntity GetEntity(string keyValue)
        {
            // Looks the row up by primary key through FindEntity on the service's WSDataLink
            // repository.
            try
            {
                return storeFunctionalConfigService.GetEntity(keyValue);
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
        /// 删除数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            // Deletes only the row whose FunctionalConfigId equals keyValue; the owning module row
            // is not touched.
            try
            {
                storeFunctionalConfigService.DeleteEntity(keyValue);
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
        /// 保存表单（编辑修改保存）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体Bean</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, FunctionalConfigEntity entity)
        {
            // A non-empty keyValue updates that row after Modify stamps it; a null or empty key
            // inserts a new row whose key comes from Create.
            try
            {
                storeFunctionalConfigService.SaveEntity(keyValue, entity);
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
        /// 保存表单list
        /// </summary>
        /// <param name="entitys"></param>
        /// <returns></returns>
        public void SaveEntityList(List<FunctionalConfigEntity> entitys)
        {
            // The list is inserted as given, and neither Create nor any other stamping runs, so
            // the caller must fill FunctionalConfigId and the audit fields.
            try
            {
                storeFunctionalConfigService.SaveEntityList(entitys);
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



        /// <summary>
        /// 获取品牌商场所有模块
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<FunctionalModule> GetWcfList(string queryJson)
        {
            // Non-ExceptionEx errors are wrapped with ThrowServiceException here rather than
            // ThrowBusinessException, which matches the service layer's wrapping.
            try
            {
                return storeFunctionalConfigService.GetWcfList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 根据模块
        /// </summary>
        /// <param name="moduleIdList"></param>
        /// <returns></returns>
        public IEnumerable<FunctionalModule> GetFunctionByModuleId(List<string> moduleIdList)
        {
            // An empty moduleIdList makes the service skip the query and return null, so callers
            // must check for null rather than for an empty sequence.
            try
            {
                return storeFunctionalConfigService.GetFunctionByModuleId(moduleIdList);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

    }
}
