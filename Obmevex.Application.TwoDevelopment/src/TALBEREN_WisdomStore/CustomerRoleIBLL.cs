using Obmevex.Util;
using System.Collections.Generic;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户角色表
    /// </summary>
    public interface CustomerRoleIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerRoleEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerRoleEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        CustomerRoleEntity GetEntity(string keyValue);
        /// <summary>
        /// Role summaries shaped for the service layer, filtered by queryJson.
        /// </summary>
        IEnumerable<ResRoleMain> GetResRoleMains(string queryJson);
        /// <summary>
        /// Customer-role pairs in service-layer shape. These are distinct from GetResRoleMains and
        /// are filtered by the same kind of queryJson.
        /// </summary>
        IEnumerable<ResCustomerRole> GetResCustomerRoles(string queryJson);
        #endregion

        #region 提交数据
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
        void SaveEntity(string keyValue, CustomerRoleEntity entity);

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="keyValue"></param>
        void ExamineForm(string keyValue);
        #endregion
    }
}
