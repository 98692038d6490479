using Obmevex.Util;
using System.Collections.Generic;
using Obmevex.DataBase.Repository;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System.Data.SqlClient;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 产品基础信息表
    /// </summary>
    public interface ProductMainIBLL
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ProductMainEntity> GetList(string queryJson);
        /// <summary>
        /// 获取列表（分页）
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<ProductMainEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        ProductMainEntity GetEntity(string keyValue);

        /// <summary>
        /// 获取商城展示全局标签列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        IEnumerable<PlusTagItems> GetGlobalTagItemList(ProductSearch data, IRepository db = null);
        /// <summary>
        /// Tag item strings for a product search. The optional repository lets the caller run this
        /// inside its own unit of work; when db is null, the implementation must supply its own.
        /// </summary>
        IEnumerable<string> GetTagItems(ProductSearch data, IRepository db = null);
        /// <summary>
        /// Looks up a certificate by its identifier, which is passed as a plain string.
        /// </summary>
        CertificateEntity GetCertificateEntity(string CertificateId);
        /// <summary>
        /// Tag items for the given list of identifiers. It accepts an optional repository so it can
        /// share a caller's transaction.
        /// </summary>
        IEnumerable<TagItemEntity> GetTagItemList(List<string> data, IRepository db = null);
        /// <summary>
        /// Gold types filtered by the same product search object used for the tag queries. Unlike
        /// those, it offers no repository parameter.
        /// </summary>
        IEnumerable<GoldTypeEntity> GetGoldTypeList(ProductSearch data);
        /// <summary>
        /// Categories for display. It has no filter, so it returns the whole set.
        /// </summary>
        IEnumerable<CategoryModel> GetCategoryModelList();
        /// <summary>
        /// Classifications for display. It has no filter, so it returns the whole set.
        /// </summary>
        IEnumerable<ClassificationModel> GetClassificationModelList();
        /// <summary>
        /// Paged product list for a special detail view. Note the pagination-first argument order,
        /// matching GetPageList.
        /// </summary>
        IEnumerable<ProductMainEntity> GetSpecialDetailPageList(Pagination paginationobj, string queryJson);
        /// <summary>
        /// 商城移动端- 获取商品促销前缀
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        IEnumerable<ResProductPromotionMain> GetProductPromotionMain(string queryJson,Pagination pagination=null);
        /// <summary>
        /// 商城移动端- 获取商品促销详情活动类型
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        IEnumerable<ResProductPromotionMainActivity> GetProductPromotionMainActivity(string queryJson, Pagination pagination = null);
        /// <summary>
        /// 商城移动端- 获取商品促销详情明细
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        IEnumerable<ResProductPromotionDetail> GetProductPromotionDetail(string queryJson, Pagination pagination = null);
    }
}
