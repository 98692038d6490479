/*
 * Declares the business-layer contract for advert-to-machine link records. It offers a
 * query-string list, a Pagination-driven paged list, a lookup by key, and delete and save calls
 * addressed by that key.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-05-18 10:08
    /// 描 述：业务接口
    /// </summary>
    public interface CommonAPPADMachineLinkIBLL
    {
        #region 获取数据
        IEnumerable<CommonAPPADMachineLinkEntity> GetList(string queryJson);
        IEnumerable<CommonAPPADMachineLinkEntity> GetPageList(Pagination pagination, string queryJson);
        CommonAPPADMachineLinkEntity GetEntity(string keyValue);

        #endregion

        #region 提交数据


        /// <summary>
        /// 删除广告关联设备
        /// </summary>
        /// <param name="keyValue"></param>
        void DeleteEntity(string keyValue);

        
        /// <summary>
        /// Saves one CommonAPPADMachineLinkEntity under the given key, the same key that GetEntity
        /// and DeleteEntity take.
        /// </summary>
        void SaveEntity(string keyValue, CommonAPPADMachineLinkEntity entity);

        #endregion
    }
}
