/*
 * Business layer for app skins, sitting between callers and CommonAPPSkinService and holding one
 * service instance per BLL object. Every method forwards its arguments unchanged and returns the
 * service result. Most methods also wrap the call in a try/catch that rethrows an ExceptionEx as
 * it is and turns any other exception into a business exception. GetResAPPSkins, GetSysAPPSkins,
 * GetCustomerAPPSkin and GetEntityByField call the service with no try/catch, so whatever the
 * service throws reaches the caller directly.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Obmevex.Util;
using System.Web;
using Obmevex.Application.Organization;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：Store_CommonAPPSkin业务类
    /// </summary>
    public class CommonAPPSkinBLL : CommonAPPSkinIBLL
    {
        /// <summary>
        /// Each BLL instance creates its own service instance; the service keeps only its fixed
        /// column list, so instances hold no per-request data.
        /// </summary>
        CommonAPPSkinService commonAPPSkinService = new CommonAPPSkinService();

        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件，如name='1'等</param>
        /// <returns></returns>
        public IEnumerable<CommonAPPSkinEntity> GetList(string queryJson)
        {
            try
            {
                return commonAPPSkinService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx has already been classified by a lower layer, so the bare throw
                // rethrows it with its original stack trace instead of wrapping it a second time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other exception, such as a database or JSON parsing error, is converted
                    // here so callers of this layer see a business exception built from the
                    // original.
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        /// <summary>
        /// The style and theme-color lists come back as untyped objects because the service reads
        /// them straight from SQL rows, with no entity class behind them.
        /// </summary>
        public IEnumerable<object> GetStyleList(string queryJson)
        {
            try
            {
                return commonAPPSkinService.GetStyleList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        public IEnumerable<object> GetStyleColorList(string queryJson)
        {
            try
            {
                return commonAPPSkinService.GetStyleColorList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CommonAPPSkinEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return commonAPPSkinService.GetPageList(pagination, queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }

        /// <summary>
        /// 获取CommonAPPSkin表实体数据
        /// </summary>
        /// <param name="KeyValue">主键</param>
        /// <returns></returns>
        public CommonAPPSkinEntity GetEntity(string keyValue)
        {
            try
            {
                return commonAPPSkinService.GetEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }

        /// <summary>
        /// This method and the two after it have no try/catch, unlike the rest of the class, so a
        /// service exception passes through without conversion to a business exception.
        /// </summary>
        public IEnumerable<ResCommonAPPSkin> GetResAPPSkins(string queryJson, Pagination pagination)
        {
            return commonAPPSkinService.GetResAPPSkins(queryJson, pagination);
        }
        public IEnumerable<ResCommonAPPSkin> GetSysAPPSkins(string queryJson, Pagination pagination)
        {
            return commonAPPSkinService.GetSysAPPSkins(queryJson, pagination);
        }
        public IEnumerable<ResCommonAPPSkin> GetCustomerAPPSkin(string queryJson)
        {
            return commonAPPSkinService.GetCustomerAPPSkin(queryJson);
        }

        /// <summary>
        /// 按条件查询实体
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public IEnumerable<CommonAPPSkinEntity> GetEntityByField(Expression<Func<CommonAPPSkinEntity, bool>> expression)
        {
            // The expression is handed on unchanged to the repository's IQueryable, and the result
            // is returned as an IEnumerable, so when the query actually runs depends on the
            // repository.
            return commonAPPSkinService.GetEntityByField(expression);
        }
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="KeyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            // DeleteEntity removes the row through the repository's Delete, while DeleteEntityFlag
            // below only marks rows deleted and disabled; list queries in the service leave out
            // rows whose DeleteMark is 1.
            try
            {
                commonAPPSkinService.DeleteEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }

        /// <summary>
        /// 软删除数据
        /// </summary>
        /// <param name="keyValue"></param>
        public void DeleteEntityFlag(string keyValue)
        {
            // keyValue may hold several comma-separated skin ids; the service splits it and marks
            // each matching row.
            try
            {
                commonAPPSkinService.DeleteEntityFlag(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="KeyValue">主键</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, CommonAPPSkinEntity entity)
        {
            // An empty or null keyValue makes the service insert a new row; any other value
            // updates that row. Either way the service may rewrite image URLs for the CDN first.
            try
            {
                commonAPPSkinService.SaveEntity(keyValue, entity);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        /// <summary>
        /// 添加应用皮肤
        /// </summary>
        /// <param name="commonAPPSkin">皮肤实体</param>
        /// <param name="commonAPPSkinDetails">皮肤明细</param>
        /// <param name="saveMark">保存类型0：编辑，1：新增</param>
        public void SaveAPPSkinModel(CommonAPPSkinEntity commonAPPSkin, List<CommonAPPSkinDetailEntity> commonAPPSkinDetails, int saveMark = 0)
        {
            // The skin and its detail rows are saved inside a single transaction in the service,
            // which rolls back before the exception arrives here.
            try
            {
                commonAPPSkinService.SaveAPPSkinModel(commonAPPSkin, commonAPPSkinDetails, saveMark);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex, "");
                }
            }
        }
        #endregion
    }
}
