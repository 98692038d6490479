using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户合同表
    /// </summary>
    public interface CustomerContractIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerContractEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CustomerContractEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        CustomerContractEntity GetEntity(string keyValue);

        /// <summary>
        /// 获取客户合同List
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        IEnumerable<CustomerContractEntity> GetClientContractList(string queryJson);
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
        TData SaveEntity(string keyValue, CustomerContractEntity entity);
        /// <summary>
        /// 合同审核
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="CheckMark"></param>
        /// <param name="CheckNote"></param>
        /// <param name="RealAmount"></param>
        /// <param name="PayDate"></param>
        /// <param name="PayMsg"></param>
        /// <returns></returns>
        TData CheckForm(string keyValue, string CheckMark, string CheckNote, string RealAmount, string PayDate, string PayMsg);
        /// <summary>
        /// 终止合同
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        TData StopCustomerContract(string keyValue);
        #endregion
    }
}
