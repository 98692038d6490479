/*
 * Declares the business-layer contract for CustomerAdminLinkEntity records. It has list,
 * paged-list and by-key reads, delete and save by string key, and a second paged query.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:50
    /// 描 述：业务接口
    /// </summary>
    public interface ClientCustomerAdminLinkIBLL
    {
        #region 获取数据
        IEnumerable<CustomerAdminLinkEntity> GetList(string queryJson);
        IEnumerable<CustomerAdminLinkEntity> GetPageList(Pagination pagination, string queryJson);
        CustomerAdminLinkEntity GetEntity(string keyValue);

        /// <summary>
        /// Same parameters and return type as GetPageList; how its results differ is decided by the
        /// implementing class.
        /// </summary>
        IEnumerable<CustomerAdminLinkEntity> GetNewPageList(Pagination pagination, string queryJson);
        #endregion

        #region 提交数据
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue,CustomerAdminLinkEntity entity);
        #endregion
    }
}
