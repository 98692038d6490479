using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore {
    /// <summary>
    /// 产品标签图集表
    /// </summary>
    public interface ProductTagAlbumsIBLL {
        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ProductTagAlbumsEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ProductTagAlbumsEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        ProductTagAlbumsEntity GetEntity(string keyValue);

        /// <summary>
        /// 根据商品ID获取商品图片列表
        /// </summary>
        /// <param name="ProductId"></param>
        /// <returns></returns>
        IEnumerable<ProductTagAlbumsEntity> GetProductImgList(string ProductId);

        /// <summary>
        /// Batch form of GetProductImgList, covering several products in one call. An empty id list
        /// should yield an empty result.
        /// </summary>
        IEnumerable<ProductTagAlbumsEntity> GetProductImgLists(List<string> ProductIds);
        #endregion
    }
}
