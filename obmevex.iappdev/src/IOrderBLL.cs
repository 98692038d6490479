using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;
using evtelio.autofac.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 描 述：线下订单管理
    /// </summary>
    public interface IOrderBLL : IBLL
    {
        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Lr_crm_orderEntity>> GetList(string queryJson);
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param> 
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Lr_crm_orderEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// Returns the product lines of one order by f_OrderId; SaveEntity takes the same row type
        /// as a list, so an order and its lines go in one call.
        /// </summary>
        Task<IEnumerable<Lr_crm_orderproductEntity>> GetLr_crm_orderproductList(string f_OrderId);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task<Lr_crm_orderEntity> GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task Delete(string keyValue);
        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="lr_crm_orderEntity">线下订单管理实体</param>
        /// <param name="lr_crm_orderproductList">订单产品列表</param>
        Task<string> SaveEntity(string keyValue, Lr_crm_orderEntity lr_crm_orderEntity, IEnumerable<Lr_crm_orderproductEntity> lr_crm_orderproductList);
        #endregion
    }
}
