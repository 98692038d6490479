/*
 * Exposes the machine operations to callers: listing, paging, lookup, save, soft delete, review,
 * customer binding and self-check timestamps. Each call is forwarded unchanged to one shared
 * MachineMainService, and its exceptions are normalized. No method adds logic of its own:
 * arguments pass straight through and results come straight back, so validation, SQL and
 * connection choice all live in the service. Every method catches any exception, rethrows an
 * ExceptionEx as it is, and wraps anything else through ExceptionEx before throwing it.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Application.Base.SystemModule;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class MachineMainBLL : MachineMainIBLL
    {
        /// <summary>
        /// Static, so every MachineMainBLL instance shares one service object; that service keeps
        /// only the column list its constructor builds, which nothing shown reassigns afterward.
        /// </summary>
        private static MachineMainService machineMainService = new MachineMainService();

        /// <summary>
        /// 机器元机器列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns>返回列表</returns>
        public IEnumerable<MachineMainEntity> GetList(string queryJson)
        {
            try
            {
                return machineMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with a bare throw, so an exception already wrapped
                // lower down keeps its stack trace and is not wrapped twice; any other exception
                // is converted by ThrowBusinessException, and that is what callers of this method
                // see.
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
        /// 机器元机器列表分页
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>返回列表</returns>
        public IEnumerable<MachineMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return machineMainService.GetPageList(pagination, queryJson);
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
        /// 机器列表分页
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>返回列表</returns>
        public IEnumerable<MachineMainEntity> GetMachinePageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation=null)
        {
            try
            {
                // promoterRelation defaults to null, in which case the service skips its
                // superior-customer filter and the listing is not restricted by ownership.
                return machineMainService.GetMachinePageList(pagination, queryJson, promoterRelation);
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
        /// 机器元机器实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public MachineMainEntity GetEntity(string keyValue)
        {
            try
            {
                return machineMainService.GetEntity(keyValue);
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
        /// 机器元机器实体
        /// </summary>
        /// <param name="expression">查询条件</param>
        /// <returns></returns>
        public IEnumerable<MachineMainEntity> GetEntitysByField(System.Linq.Expressions.Expression<Func<MachineMainEntity, bool>> expression)
        {
            try
            {
                // Unlike most methods here, failures that are not ExceptionEx are wrapped with
                // ThrowServiceException rather than ThrowBusinessException.
                return machineMainService.GetEntitysByField(expression);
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
        /// 机器分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>返回列表</returns>
        public IEnumerable<ResMachineMain> GetResMachineMain(Pagination pagination, string queryJson)
        {
            try
            {
                // When pagination is null the service returns every matching row unpaged;
                // queryJson may carry a comma-separated MachineIds list.
                return machineMainService.GetResMachineMain(pagination, queryJson);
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // keyValue may be a comma-separated id list; the rows are marked deleted and
                // disabled, not removed.
                machineMainService.DeleteEntity(keyValue);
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
        /// <param name="entity">机器元机器实体</param>
        public TData SaveEntity(string keyValue, MachineMainEntity entity)
        {
            try
            {
                // Validation failures come back as a TData with Tag 0 and a message rather than as
                // an exception, so callers must check Tag. These failures are a duplicate
                // MachineCode or EnCode, or an EnCode that is not six characters. Tag 1 means the
                // row was written.
                return machineMainService.SaveEntity(keyValue, entity);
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
        /// 审核
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void ExamForm(string keyValue)
        {
            try
            {
                // Marks every machine in the comma-separated keyValue as reviewed (CheckMark 1);
                // ids with no matching row are ignored by the service.
                machineMainService.ExamForm(keyValue);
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
        /// 绑定客户
        /// </summary>
        /// <param name="StoreCustomerId"></param>
        /// <param name="MachineId"></param>
        public void BindCustomer(string StoreCustomerId,string MachineId)
        {
            try
            {
                // MachineId may be a comma-separated list; each machine receives the customer's
                // contact fields, and a link row is added only for machines that have none yet.
                machineMainService.BindCustomer(StoreCustomerId, MachineId);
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
        /// 取消绑定客户
        /// </summary>
        public void CancelBindCustomer(string MachineId)
        {
            try
            {
                // Removes the link rows for the listed machines regardless of which customer they
                // point to.
                machineMainService.CancelBindCustomer(MachineId);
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
        public void MachineSelfCheck(MachineMainEntity MachineMainEntity)
        {
            try
            {
                // Only AutoCheckLastDate is written, and nothing happens if the entity, its
                // MachineId or its AutoCheckLastDate is empty.
                machineMainService.MachineSelfCheck(MachineMainEntity);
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
