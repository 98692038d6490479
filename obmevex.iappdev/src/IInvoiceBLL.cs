using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;
using evtelio.autofac.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 描 述：发货单
    /// </summary>
    public interface IInvoiceBLL : IBLL
    {
        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Lr_crm_invoiceEntity>> GetList(string queryJson);
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param> 
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Lr_crm_invoiceEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task<Lr_crm_invoiceEntity> GetEntity(string keyValue);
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
        /// <param name="lr_crm_invoiceEntity">发货单实体</param>
        Task<string> SaveEntity(string keyValue, Lr_crm_invoiceEntity lr_crm_invoiceEntity);
        #endregion
    }
}
