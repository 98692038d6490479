/*
 * Passes each sub-tag operation straight to one CommonSubTagService instance and returns its
 * result unchanged. Exceptions that are already ExceptionEx pass through unchanged. Any other
 * exception is wrapped with ExceptionEx.ThrowBusinessException, marking it as coming from this
 * business layer rather than the service's ThrowServiceException. No method adds validation or
 * logic of its own.
 */
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    using Obmevex.Util;
    using System;
    using System.Collections.Generic;

    public class CommonSubTagBLL : CommonSubTagIBLL
    {
        /// <summary>
        /// Each BLL instance creates and keeps its own service, which holds only the column list
        /// and no per-call state.
        /// </summary>
        private CommonSubTagService commonSubTagService = new CommonSubTagService();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CommonSubTagEntity> GetList(string queryJson)
        {
            try
            {
                return commonSubTagService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // The wrapper marks the error as coming from the business layer, on top of any
                    // wrapping the service already did.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CommonSubTagEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return commonSubTagService.GetPageList(pagination, queryJson);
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
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CommonSubTagEntity GetEntity(string keyValue)
        {
            try
            {
                return commonSubTagService.GetEntity(keyValue);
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
        /// Returns the tag tree built by the service; CategoryId is passed along as given.
        /// </summary>
        public List<TreeModel> GetCommonSubTagTree(string CategoryId)
        {
            try
            {
                return commonSubTagService.GetCommonSubTagTree(CategoryId);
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
        /// keyValue may list several sub-tag ids separated by commas, and each one is soft-deleted
        /// by the service.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                commonSubTagService.DeleteEntity(keyValue);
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
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CommonSubTagEntity entity)
        {
            try
            {
                // Whether this inserts or updates depends on whether keyValue is empty, which the
                // service decides.
                commonSubTagService.SaveEntity(keyValue, entity);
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
