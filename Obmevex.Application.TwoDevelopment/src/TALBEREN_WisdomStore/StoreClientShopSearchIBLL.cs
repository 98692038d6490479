using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户端货架表
    /// </summary>
    public interface StoreClientShopSearchIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<object> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<object> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        ClientShopSearchEntity GetEntity(string keyValue);
        /// <summary>
        /// Shelf search settings in service model shape. These differ from the object rows returned
        /// by GetList.
        /// </summary>
        IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ShopSearchSetting> GetNewList(string queryJson);

        /// <summary>
        /// Typed shelf search entities for service callers. GetList returns untyped objects
        /// instead.
        /// </summary>
        IEnumerable<ClientShopSearchEntity> GetWcfList(string queryJson);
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
        bool SaveEntity(string keyValue, ClientShopSearchEntity entity);
        #endregion
    }
}
