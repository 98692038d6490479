using System;
using Obmevex.Util;
using System.Collections.Generic;
using System.Linq.Expressions;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户机器信息表
    /// </summary>
    public interface MachineMainIBLL
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<MachineMainEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<MachineMainEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 物业公司查询机器
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        IEnumerable<MachineMainEntity> GetMachinePageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation = null);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        MachineMainEntity GetEntity(string keyValue);
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        IEnumerable<MachineMainEntity> GetEntitysByField(Expression<Func<MachineMainEntity, bool>> expression);
        /// <summary>
        /// 获取机器信息
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        IEnumerable<ResMachineMain> GetResMachineMain(Pagination pagination, string queryJson);
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        void DeleteEntity(string keyValue);
        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        TData SaveEntity(string keyValue, MachineMainEntity entity);
        /// <summary>
        /// Examination action on a machine by key. It returns nothing, unlike SaveEntity on this
        /// interface, which returns TData.
        /// </summary>
        void ExamForm(string keyValue);

        /// <summary>
        /// 绑定客户
        /// </summary>
        /// <param name="StoreCustomerId">客户标识</param>
        /// <param name="MachineId">机器唯一标识</param>
        void BindCustomer(string StoreCustomerId, string MachineId);

        /// <summary>
        /// 解除绑定客户
        /// </summary>
        /// <param name="MachineId">机器唯一标识</param>
        void CancelBindCustomer(string MachineId);

        /// <summary>
        /// 机器自检
        /// </summary>
        /// <param name="MachineMainEntity"></param>
        void MachineSelfCheck(MachineMainEntity MachineMainEntity);
    }
}
