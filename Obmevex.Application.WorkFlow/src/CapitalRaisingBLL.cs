/*
 * Business layer for the records of the SELREREX_BIMCD_CapitalRaising table. Each method hands its
 * arguments to one shared CapitalRaisingService and returns that result unchanged, so no data is
 * changed on the way. All methods handle errors the same way. An ExceptionEx is passed up as it
 * is, and any other exception is handed to ExceptionEx.ThrowBusinessException and its result
 * thrown. The service wraps most of its own errors as ExceptionEx first, so those reach callers
 * unchanged.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.WorkFlow
{
    /// <summary>
    /// 描 述：不同专业申报表
    /// </summary>
    public class CapitalRaisingBLL : CapitalRaisingIBLL
    {
        /// <summary>
        /// Created once for each BLL instance and used by every method.
        /// </summary>
        private CapitalRaisingService capitalRaisingService = new CapitalRaisingService();


        #region 获取数据
        /// <summary>
        /// 获取list
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<SELREREX_BIMCD_CapitalRaisingEntity> GetList(string queryJson)
        {
            try
            {
                return capitalRaisingService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace, so an ExceptionEx from the service
                // is not wrapped a second time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Only exceptions that are not yet ExceptionEx reach this line, such as a raw
                    // failure from the service.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取分页list
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<SELREREX_BIMCD_CapitalRaisingEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The same pagination object goes to the service, which writes the total row count
                // into pagination.records, so callers read the total from their own object after
                // the call.
                return capitalRaisingService.GetPageList(pagination, queryJson);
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
        /// <param name="keyValue">key值</param>
        /// <returns></returns>
        public SELREREX_BIMCD_CapitalRaisingEntity GetEntity(string keyValue)
        {
            try
            {
                return capitalRaisingService.GetEntity(keyValue);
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
        /// <param name="processId">工作流实例主键</param>
        /// <returns></returns>
        public SELREREX_BIMCD_CapitalRaisingEntity GetEntityByProcessId(string processId)
        {
            try
            {
                // The entity returned here also carries the joined display fields that the service
                // fills, such as ProjectName and FullPath.
                return capitalRaisingService.GetEntityByProcessId(processId);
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
        /// The service method has no try/catch of its own, so its raw errors are first converted to
        /// business exceptions here.
        /// </summary>
        public IEnumerable<SELREREX_BIMCD_CapitalRaisingEntity> TrialTypeValid(string majorCode, string modelFileId)
        {
            try
            {
                return capitalRaisingService.TrialTypeValid(majorCode ,modelFileId);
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
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes every row whose CapitalRaisingID equals keyValue.
                capitalRaisingService.DeleteEntity(keyValue);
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
        /// <param name="entity">实体数据</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, SELREREX_BIMCD_CapitalRaisingEntity entity)
        {
            try
            {
                // The service updates only when keyValue is non-empty and a row with that key
                // exists, and otherwise inserts. The insert path sets no key, so the entity must
                // already carry its CapitalRaisingID, for example one set by Create.
                capitalRaisingService.SaveEntity(keyValue, entity);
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
