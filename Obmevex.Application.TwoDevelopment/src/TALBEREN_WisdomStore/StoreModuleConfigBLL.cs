/*
 * Business layer for module config: every method forwards to one StoreModuleConfigService instance
 * and only handles exceptions. An ExceptionEx is rethrown unchanged. Other exceptions are wrapped
 * with ThrowBusinessException in the list, entity and save methods, and with ThrowServiceException
 * in GetWcfList and GetModuleListByCode. The service chooses the connection and builds the SQL.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections.Generic;


namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreModuleConfigBLL : StoreModuleConfigIBLL
    {
        /// <summary>
        /// One service per BLL object; its only state is the fixed column list set in its
        /// constructor.
        /// </summary>
        private StoreModuleConfigService storeModuleConfigService = new StoreModuleConfigService();
        #region 获取数据



        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<ModuleConfigEntity> GetList(string queryJson)
        {
            // Honours the ParentId and EnableMark keys of queryJson; other keys are ignored, and
            // the result is not paged.
            try
            {
                return storeModuleConfigService.GetList(queryJson);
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
        public IEnumerable<dynamic> GetPageList(Pagination pagination, string queryJson)
        {
            // Returns dynamic rows because the service selects one of two column sets; with
            // isSubmodule true, each row also carries ParentName from the parent module.
            try
            {
                return storeModuleConfigService.GetPageList(pagination, queryJson);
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
        public ModuleConfigEntity GetEntity(string keyValue)
        {
            // Reads by primary key through the service's WSDataLink repository.
            try
            {
                return storeModuleConfigService.GetEntity(keyValue);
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
            // Deleting a module also deletes its direct child modules and the function config rows
            // of the deleted module itself. Function rows that belong to those children are not
            // matched by the service's second delete.
            try
            {
                storeModuleConfigService.DeleteEntity(keyValue);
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
        public void SaveEntity(string keyValue, ModuleConfigEntity entity)
        {
            try
            {
                // A non-empty keyValue updates that row and a null or empty key inserts; the
                // entity's Modify or Create is called first.
                storeModuleConfigService.SaveEntity(keyValue, entity);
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
        public void SaveEntityList(List<ModuleConfigEntity> entitys)
        {
            try
            {
                // Inserts the list as given, with no Create call on the items.
                storeModuleConfigService.SaveEntityList(entitys);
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
        public IEnumerable<ModuleModelData> GetWcfList(string queryJson)
        {
            try
            {
                // Wrapped with ThrowServiceException, as in the service, rather than
                // ThrowBusinessException.
                return storeModuleConfigService.GetWcfList(queryJson);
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
        /// 根据模块编码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public (ModuleConfigEntity ModuleOne, IEnumerable<ModuleModelData> ModuleTwo) GetModuleListByCode(string code)
        {
            try
            {
                // The tuple holds the first enabled module with the given code and that module's
                // enabled direct children; when no such module exists, both elements are null.
                return storeModuleConfigService.GetModuleListByCode(code);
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
