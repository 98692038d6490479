/*
 * A business layer for skin detail records in which each public method passes its arguments
 * unchanged to one CommonAPPSkinDetailService call and returns that call's result. It adds no
 * checks or changes of its own. Its only work is shaping exceptions: an ExceptionEx from below is
 * rethrown as is, and any other exception is wrapped by ExceptionEx.ThrowBusinessException.
 * Queries, soft deletes, saves, per-customer style updates and transactional batch saves all
 * happen in the service, so what happens on empty or null input is decided there.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CommonAPPSkinDetailBLL : CommonAPPSkinDetailIBLL
    {
        /// <summary>
        /// Each BLL object builds its own service instance when it is constructed. The service
        /// declares only its column list as state, so repeated calls through one BLL share nothing
        /// that is specific to a call.
        /// </summary>
        private CommonAPPSkinDetailService commonAPPSkinDetailService = new CommonAPPSkinDetailService();

        /// <summary>
        /// 获取商城通用设计列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CommonAPPSkinDetailEntity> GetList(string queryJson)
        {
            try
            {
                // Whatever the service returns is handed back unchanged, including the list
                // filtered by queryJson.
                return commonAPPSkinDetailService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // ExceptionEx is tested first so that an error already wrapped below keeps its
                // type, and the bare throw keeps its original stack trace. Wrapping it a second
                // time would hide that information.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // This same two-branch handler is repeated in every method below, so changing
                    // the wrapping rule means changing every copy.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取商城通用设计列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CommonAPPSkinDetailEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Unlike GetList, the service result here carries ParentAPPSkinName from the
                // joined base record and also includes disabled rows.
                return commonAPPSkinDetailService.GetPageList(pagination, queryJson); ;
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
        /// 获取所有场景
        /// </summary>
        /// <param name="queryJson">参数</param>
        /// <returns></returns>
        public IEnumerable<object> GetScenesList(string queryJson)
        {
            try
            {
                // Returns the distinct non-null ScenesId values across all detail rows, as untyped
                // objects.
                return commonAPPSkinDetailService.GetScenesList(queryJson); ;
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
        /// 获取商城通用设计实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public CommonAPPSkinDetailEntity GetEntity(string keyValue)
        {
            try
            {
                return commonAPPSkinDetailService.GetEntity(keyValue);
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
        /// 获取当前基类下的详情
        /// </summary>
        /// <param name="appSkinId"></param>
        /// <returns></returns>
        public IEnumerable<CommonAPPSkinDetailEntity> GetListByAPPSkinId(string appSkinId)
        {
            try
            {
                // The service query has no mark filters, so soft-deleted and disabled rows of this
                // base record come back too.
                return commonAPPSkinDetailService.GetListByAPPSkinId(appSkinId); ;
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">所有主键值 用逗号隔开</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // keyValue is a comma-separated list of detail ids. The service soft-deletes them
                // by setting DeleteMark=1 and EnabledMark=0 rather than removing the rows.
                commonAPPSkinDetailService.DeleteEntity(keyValue);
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
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CommonAPPSkinDetailEntity entity)
        {
            try
            {
                // An empty or null keyValue makes the service insert the entity with a new Guid
                // id; otherwise it updates the row with that id.
                commonAPPSkinDetailService.SaveEntity(keyValue, entity);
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
        /// APP皮肤样式-自定义修改
        /// </summary>
        /// <param name="customer"></param>
        /// <param name="skinValue"></param>
        public void UpdateAPPSkinStyleInfo(string customer, string skinValue)
        {
            try
            {
                // The service writes skinValue into SkinValue of the first 'APPSkinStyleInfo'
                // detail linked to this customer. If nothing matches, nothing is written and no
                // error is raised.
                commonAPPSkinDetailService.UpdateAPPSkinStyleInfo(customer, skinValue);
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
        /// 更新主题颜色
        /// </summary>
        /// <param name="paramValue">参数值</param>
        ///  <param name="customerId">客户id</param>
        /// <returns></returns>
        public bool UpdateThemeColor(string customerId, string paramValue)
        {
            try
            {
                // Returns true only when a matching detail was found and the repository update
                // reported more than zero affected rows. The colour itself is stored in ValueA.
                return commonAPPSkinDetailService.UpdateThemeColor(customerId, paramValue);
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
        /// 获取商城通用设计列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ResCommonAPPSkinDetail> GetResAPPSkins(Pagination pagination, string queryJson)
        {
            try
            {
                // A null pagination makes the service return the whole result without paging.
                return commonAPPSkinDetailService.GetResAPPSkins(pagination, queryJson);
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
        /// 批量保存(用于云端测试数据同步环境数据库)
        /// </summary>
        /// <param name="data">数据</param>
        public void SaveBatch(List<ResCommonAPPSkinDetail> data)
        {
            try
            {
                // The service maps each item onto an entity and updates all of them in one
                // transaction, rolling back on failure. Rows are updated, never inserted.
                commonAPPSkinDetailService.SaveBatch(data);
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
    }
}
