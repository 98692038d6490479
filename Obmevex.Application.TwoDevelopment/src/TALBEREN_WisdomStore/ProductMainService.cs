/*
 * Runs read-only product catalogue queries on the "ZJBaseDbRead" connection. Each query is built
 * as an SQL string with Dapper parameters and returned as a list of entities. The constructor
 * fills a shared column list that the product-view queries splice in after SELECT, so each of
 * those queries has to alias the view as t. Filter-driven methods parse a JSON query string into a
 * JObject and append one AND clause for each non-empty key, binding the values as named
 * parameters; a null Pagination selects the unpaged FindList overload where a branch exists. The
 * global tag-item list is cached for 60 seconds, and one product filter calls
 * StoreSpecialDetailsBLL to exclude products already listed under a special type.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Obmevex.Util;
using Obmevex.Cache.Factory;
using Obmevex.Cache.Base;
using System.Collections;
using System.Collections.Concurrent;
using TALBEREN.Application.ToolEntity;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Inheriting RepositoryFactory gives direct access to this.BaseRepository; several helper
    /// methods below build a fresh RepositoryFactory instead, passing the same connection name.
    /// </summary>
    public class ProductMainService : Obmevex.DataBase.Repository.RepositoryFactory
    {
        /// <summary>
        /// Column list shared by GetList, GetSpecialDetailPageList and GetPageList; every column
        /// except CategoryId is qualified with t, so each of those FROM clauses must use the alias
        /// t.
        /// </summary>
        private string fieldSql;
        /// <summary>
        /// Cache handle obtained once per service instance and used only by GetGlobalTagItemList.
        /// </summary>
        ICache cache = CacheFactory.CaChe();
        public ProductMainService()
        {
            // Assigned in the constructor, so it is set before any method can run; a column added
            // here appears in all three product-view queries and must exist on
            // view_Store_ProductMain.
            fieldSql = @"
            t.ProductId
            ,t.GoodsNo
            ,t.CoverPicture
            ,t.CreateDate
            ,t.TopMark
            ,t.NewMark
            ,t.FineMark
            ,t.MinGoldWeight
            ,t.MaxGoldWeight
            ,t.ZhaiYao
            ,CategoryId
            ,t.GoldTypeId
            ,t.PriceMechanismId
            ,t.SortCode
            ,t.SpecialMark
            ,t.OrderCount
            ,t.ScmEnCode
            ,t.AccessoryFeePrice
            ,t.OtherFeePrice
            ,t.SpecialPrice
            ,t.Title
            ,t.SaleFeePriceUnit
            ,t.SaleOtherFeePriceUnit
            ,t.StockQuantity
            ,t.ProductIntId
            ,t.MainStoneMark
            ,t.StockShowModel
            ,t.PriceMechanismName
            ,t.ProductPriceCategory
            ,t.SaleOtherFeePrice
            ,t.SaleFeePrice
            ,t.SellPrice
            ,t.MarketPrice
            ,t.VideoUrl
            ,t.SaleFeeSort
            ,t.TagsStr
            ";
        }
        #region 获取数据
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ProductMainEntity> GetList(string queryJson)
        {
            try
            {
                // The statement has no WHERE clause, so the result is every row of
                // view_Store_ProductMain.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_ProductMain] t(nolock) ");
                return this.BaseRepository("ZJBaseDbRead").FindList<ProductMainEntity>(strSql.ToString());

            }
            catch (Exception ex)
            {
                // An ExceptionEx from a lower layer is rethrown with its stack trace intact; any
                // other exception is passed to ThrowServiceException, and the result is thrown.
                // Every try/catch in this class follows that rule.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        public IEnumerable<ProductMainEntity> GetSpecialDetailPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Each recognised key below appends one AND condition after the "where 1=1" base,
                // so any combination of keys can be added without special-casing the first one.
                var queryParam = queryJson.ToJObject();
                Dapper.DynamicParameters parameter = new Dapper.DynamicParameters();
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_ProductMain] t with(nolock) where 1=1 ");
                // Keyword matches an exact GoodsNo or a substring of Title or ZhaiYao; the
                // wildcards are added to the bound value, so the keyword "ring" binds KeywordLike
                // as "%ring%".
                if (queryParam["Keyword"].IsNotEmpty())
                {
                    string keyword = queryParam["Keyword"].ToString();
                    parameter.Add("Keyword", keyword);
                    parameter.Add("KeywordLike", "%" + keyword + "%");
                    strSql.Append(" and (t.GoodsNo=@Keyword or t.Title like @KeywordLike or t.ZhaiYao like @KeywordLike) ");
                }
                if (queryParam["GoldTypeId"].IsNotEmpty())
                {
                    // The value bound here is the GoldTypeId filter, compared for equality with
                    // t.GoldTypeId.
                    string SellPrice = queryParam["GoldTypeId"].ToString();
                    parameter.Add("GoldTypeId", SellPrice);
                    strSql.Append(" and t.GoldTypeId=@GoldTypeId ");
                }
                if (queryParam["GoodsNos"].IsNotEmpty())
                {
                    // GoodsNos is newline-separated text. For "\nA001\n A002\t\n\nA003", the
                    // newline trim gives "A001\n A002\t\n\nA003" and removing spaces and tabs
                    // gives "A001\nA002\n\nA003". Splitting then yields A001, A002, an empty entry
                    // and A003, and the Where drops the empty one, leaving three numbers.
                    List<string> ids = queryParam["GoodsNos"].ToString().Trim('\n').Trim('\t').Replace(" ", "").Replace("\t", "").Split('\n').Where(t => !string.IsNullOrEmpty(t)).ToList();
                    parameter.Add("GoodsNos", ids);
                    // Dapper expands a list parameter used with IN into one parameter per element,
                    // so every listed goods number is bound separately.
                    strSql.Append(" and t.GoodsNo in @GoodsNos ");
                }
                if (queryParam["ClassificationId"].IsNotEmpty())
                {
                    string ClassificationId = queryParam["ClassificationId"].ToString();
                    parameter.Add("ClassificationId", ClassificationId);
                    strSql.Append(" and t.ClassificationId=@ClassificationId ");
                }
                if (queryParam["CategoryId"].IsNotEmpty())
                {
                    string CategoryId = queryParam["CategoryId"].ToString();
                    parameter.Add("CategoryId", CategoryId);
                    strSql.Append(" and t.CategoryId=@CategoryId ");
                }

                // Restricts results to products that have an album row for the given tag item; the
                // inner join keeps only album rows whose TagItemId also exists in the tag-item
                // view.
                if (queryParam["TagItemId"].IsNotEmpty())
                {
                    string TagItemId = queryParam["TagItemId"].ToString();
                    parameter.Add("TagItemId", TagItemId);
                    strSql.Append("\n AND t.ProductId in ( ");
                    strSql.Append(" select distinct pta.ProductId from [dbo].[view_Store_Product_TagAlbums] pta with(NOLOCK)  ");
                    strSql.Append(" inner join [dbo].[view_Store_Product_TagItem] pti with(NOLOCK) on pta.TagItemId=pti.TagItemId ");
                    strSql.Append(" and pti.TagItemId =@TagItemId) ");
                }
                if (queryParam["SpecialTypeId"].IsNotEmpty())
                {
                    var SpecialTypeId = new StoreSpecialDetailsBLL();
                    // SpecialTypeId is sent to StoreSpecialDetailsBLL.GetWcfList as a one-property
                    // JSON object with no pagination, and the DataId of each row returned is
                    // treated as a ProductId to exclude.
                    var result = SpecialTypeId.GetWcfList(new { SpecialTypeId = queryParam["SpecialTypeId"].ToString() }.ToJson(), null).ToList();
                    // If the lookup returns no rows, no clause is added and products are not
                    // filtered by special type; an empty id list never reaches the NOT IN.
                    if (result.IsNotEmptyList())
                    {
                        var dataIds = result?.Select(t => t.DataId).ToList();
                        parameter.Add("SpecialDataIds", dataIds);
                        strSql.Append(" and  t.ProductId not in @SpecialDataIds");
                    }
                }
                // Only the two ProductTopId values tested below change the query, and any other
                // value adds no condition.
                if (queryParam["ProductTopId"].IsNotEmpty())
                {
                    if (queryParam["ProductTopId"].ToString() == "512AD2A7-4AFA-4EB2-8C04-77116B7999C7")
                    {
                        // Excludes the 100 newest products by CreateDate, ranked only among
                        // products outside the category id written in the subquery. The subquery
                        // takes no parameters and does not see the other filters.
                        strSql.Append("\n AND t.productId not in ( SELECT TOP 100 a1.ProductId FROM [dbo].[view_Store_ProductMain] a1 WHERE 1=1 AND A1.CategoryId !='ba76a294-aac6-4355-89cb-59975b480dde' ORDER BY a1.CreateDate desc) ");

                    }
                    if (queryParam["ProductTopId"].ToString() == "EF56DD05-C8A6-4F16-A8D0-92AEA135B4CC")
                    {
                        // Same exclusion as the branch above, except that the 100 products removed
                        // are those with the highest OrderCount.
                        strSql.Append("\n AND t.productId not in ( SELECT TOP 100 a1.ProductId FROM [dbo].[view_Store_ProductMain] a1 WHERE 1=1 AND A1.CategoryId !='ba76a294-aac6-4355-89cb-59975b480dde'  ORDER BY a1.OrderCount desc) ");

                    }
                }
                // A null pagination returns all matching rows; otherwise the repository pages the
                // same SQL and parameters.
                if (pagination == null)
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ProductMainEntity>(strSql.ToString(), parameter);
                }
                else
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ProductMainEntity>(strSql.ToString(), parameter, pagination);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ProductMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Honours only Keyword, GoldTypeId, ClassificationId and CategoryId with the same
                // clauses as GetSpecialDetailPageList, and other keys in queryJson have no effect
                // here.
                var queryParam = queryJson.ToJObject();
                Dapper.DynamicParameters parameter = new Dapper.DynamicParameters();
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM [dbo].[view_Store_ProductMain] t with(nolock) where 1=1 ");
                if (queryParam["Keyword"].IsNotEmpty())
                {
                    string keyword = queryParam["Keyword"].ToString();
                    parameter.Add("Keyword", keyword);
                    parameter.Add("KeywordLike", "%" + keyword + "%");
                    strSql.Append(" and (t.GoodsNo=@Keyword or t.Title like @KeywordLike or t.ZhaiYao like @KeywordLike) ");
                }
                if (queryParam["GoldTypeId"].IsNotEmpty())
                {
                    string SellPrice = queryParam["GoldTypeId"].ToString();
                    parameter.Add("GoldTypeId", SellPrice);
                    strSql.Append(" and t.GoldTypeId=@GoldTypeId ");
                }
                if (queryParam["ClassificationId"].IsNotEmpty())
                {
                    string ClassificationId = queryParam["ClassificationId"].ToString();
                    parameter.Add("ClassificationId", ClassificationId);
                    strSql.Append(" and t.ClassificationId=@ClassificationId ");
                }
                if (queryParam["CategoryId"].IsNotEmpty())
                {
                    string CategoryId = queryParam["CategoryId"].ToString();
                    parameter.Add("CategoryId", CategoryId);
                    strSql.Append(" and t.CategoryId=@CategoryId ");
                }

                // Always calls the paged FindList overload; there is no separate branch for a null
                // pagination as in the sibling methods.
                return this.BaseRepository("ZJBaseDbRead").FindList<ProductMainEntity>(strSql.ToString(), parameter, pagination);


            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// 获取详细信息
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ProductMainEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("ZJBaseDbRead").FindEntity<ProductMainEntity>(keyValue);

            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        public IEnumerable<PlusTagItems> GetGlobalTagItemList(ProductSearch data, Obmevex.DataBase.Repository.IRepository db = null)
        {
            // The key is a constant, so every call reads and writes the same cache entry whatever
            // ProductSearch is passed.
            var key = "ToolWcfService_ZJDataInfo_GetGlobalTagItems_";
            var isCache = true;
            if (isCache)
            {
                // The second argument 6 is passed identically here and to Write below, so the
                // lookup and the store use the same cache setting.
                var caCheResult = cache.Read<List<PlusTagItems>>(key, 6);
                // A cache hit returns at once, without touching the database or the db argument.
                if (caCheResult != null)
                {
                    return caCheResult;
                }
            }
            // A caller may supply its own repository; otherwise a new read repository is created
            // for this one query.
            if (db == null)
            {
                db = (new Obmevex.DataBase.Repository.RepositoryFactory()).BaseRepository("ZJBaseDbRead");
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select t.TagItemId,TagId,TagItemName from [dbo].[view_Store_Product_TagItem] t where 1=1 ");
            // The WHERE clause is only "1=1", so every tag item in the view is returned.
            var result = db.FindList<PlusTagItems>(strSql.ToString());
            if (isCache)
            {
                // Stored for 60 seconds, so tag items changed in the view can take up to a minute
                // to show here.
                cache.Write(key, result, TimeSpan.FromSeconds(60.ToInt()), 6);
            }
            return result;
        }

        public IEnumerable<string> GetTagItems(ProductSearch data, Obmevex.DataBase.Repository.IRepository db = null)
        {
            if (db == null)
            {
                db = (new Obmevex.DataBase.Repository.RepositoryFactory()).BaseRepository("ZJBaseDbRead");
            }
            StringBuilder strSql = new StringBuilder();
            Dapper.DynamicParameters parameter = new Dapper.DynamicParameters();
            // The CTE temProduct covers every product in view_Store_ProductMain. The outer query
            // in the next append closes it and returns each TagItemId attached in TagAlbums to at
            // least one of those products, with DISTINCT removing repeats.
            strSql.Append(" with temProduct as(select ProductId, GoldTypeId, a.CategoryId from [dbo].[view_Store_ProductMain] A  WITH (NOLOCK) where 1=1  ");
            strSql.Append(@")
                SELECT DISTINCT t1.TagItemId FROM [dbo].[view_Store_Product_TagAlbums] t1(NOLOCK) WHERE 1=1 AND EXISTS(SELECT t1.TagItemId FROM temProduct t WHERE t.ProductId=t1.ProductId) ");
            // Rows are mapped to PlusTagItems only to read TagItemId. The Select is deferred, so
            // the projection runs when the caller enumerates the result.
            var result = db.FindList<PlusTagItems>(strSql.ToString(), parameter).Select(t => t.TagItemId);
            return result;
        }
        public CertificateEntity GetCertificateEntity(string CertificateId)
        {
            StringBuilder strSql = new StringBuilder();
            Dapper.DynamicParameters parameter = new Dapper.DynamicParameters();
            parameter.Add("CertificateId", CertificateId);
            strSql.Append(" select *  from [dbo].[view_Store_Product_Certificate] t where 1=1 and CertificateId=@CertificateId ");
            // FirstOrDefault yields null when no certificate has this CertificateId, and the first
            // row returned if several do.
            var result = new Obmevex.DataBase.Repository.RepositoryFactory().BaseRepository("ZJBaseDbRead").FindList<CertificateEntity>(strSql.ToString(), parameter).FirstOrDefault();
            return result;
        }
        public IEnumerable<TagItemEntity> GetTagItemList(List<string> data, Obmevex.DataBase.Repository.IRepository db = null)
        {
            StringBuilder strSql = new StringBuilder();
            Dapper.DynamicParameters parameter = new Dapper.DynamicParameters();
            // The id list is bound for IN expansion, and each id becomes its own parameter.
            parameter.Add("TagItemIds", data);
            strSql.Append(" select * from [dbo].[view_Store_Product_TagItem] where TagItemId in @TagItemIds");
            var result = new Obmevex.DataBase.Repository.RepositoryFactory().BaseRepository("ZJBaseDbRead").FindList<TagItemEntity>(strSql.ToString(), parameter);
            return result;
        }
        public IEnumerable<GoldTypeEntity> GetGoldTypeList(ProductSearch data)
        {
            StringBuilder strSql = new StringBuilder();
            Dapper.DynamicParameters parameter = new Dapper.DynamicParameters();
            // DISTINCT over GoldTypeId, GoldTypeName and SortCode gives one row per gold type that
            // at least one product uses, matched through GoldTypeId.
            strSql.Append(" select distinct A.GoldTypeId,B.GoldTypeName,B.SortCode from [dbo].[view_Store_ProductMain] A WITH (NOLOCK) inner join [dbo].[view_Store_Product_GoldType] b  WITH (NOLOCK) on A.GoldTypeId=b.GoldTypeId");
            // When GoodsMark is set, rows are limited through view_Store_ProductPromotionDetail to
            // those whose ProductPromotionMainId equals GoodsMark. Each branch appends exactly one
            // WHERE after the joins and before the ORDER BY.
            if (!data.GoodsMark.IsEmpty())
            {
                parameter.Add("GoodsMark", data.GoodsMark);
                strSql.Append("  right join [dbo].view_Store_ProductPromotionDetail d WITH (NOLOCK) on a.productid=d.productid   ");
                strSql.Append("  where d.ProductPromotionMainId=@GoodsMark");
            }
            else
            {
                strSql.Append("  where 1=1  ");
            }
            // SortCode is in the select list, which SQL Server requires when DISTINCT is combined
            // with ORDER BY.
            strSql.Append(" Order by B.SortCode  ");


            var result = new Obmevex.DataBase.Repository.RepositoryFactory().BaseRepository("ZJBaseDbRead").FindList<GoldTypeEntity>(strSql.ToString(), parameter);
            return result;
        }
        /// <summary>
        /// 获当前目录
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CategoryModel> GetCategoryModelList()
        {
            StringBuilder strSql = new StringBuilder();
            // Returns the whole category view, unfiltered and unordered; with no try/catch here,
            // database errors reach the caller without ExceptionEx wrapping.
            strSql.Append(" SELECT * FROM [dbo].[view_Store_Product_Category] ");
            return new Obmevex.DataBase.Repository.RepositoryFactory().BaseRepository("ZJBaseDbRead").FindList<CategoryModel>(strSql.ToString());
        }

        /// <summary>
        /// 获取类别列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ClassificationModel> GetClassificationModelList()
        {
            StringBuilder strSql = new StringBuilder();
            // Same shape as GetCategoryModelList, for the classification view, also without a
            // try/catch.
            strSql.Append(" SELECT * FROM [dbo].view_Store_Product_Classification ");
            return new Obmevex.DataBase.Repository.RepositoryFactory().BaseRepository("ZJBaseDbRead").FindList<ClassificationModel>(strSql.ToString());
        }
        public IEnumerable<ResProductPromotionMain> GetProductPromotionMain(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                Dapper.DynamicParameters parameter = new Dapper.DynamicParameters();
                strSql.Append(" select * from dbo.view_Store_ProductPromotionMain t where 1=1 ");
                // A null or empty queryJson skips parsing entirely and leaves the query
                // unfiltered.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SearchString"].IsNotEmpty())
                    {
                        parameter.Add("SearchString", queryParam["SearchString"].ToString());
                        // SearchString is bound into LIKE exactly as given, with no wildcards
                        // added, so a caller that wants substring matches must include % in the
                        // value.
                        strSql.Append(" and t.Title like @SearchString ");
                    }
                    if (queryParam["ProductPromotionMainId"].IsNotEmpty())
                    {
                        parameter.Add("ProductPromotionMainId", queryParam["ProductPromotionMainId"].ToString());
                        strSql.Append(" and t.ProductPromotionMainId=@ProductPromotionMainId ");
                    }
                }
                // A null pagination returns every matching promotion; otherwise the repository
                // pages the same SQL.
                if (pagination == null)
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ResProductPromotionMain>(strSql.ToString(), parameter);
                }
                else
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ResProductPromotionMain>(strSql.ToString(), parameter, pagination);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        public IEnumerable<ResProductPromotionMainActivity> GetProductPromotionMainActivity(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                Dapper.DynamicParameters parameter = new Dapper.DynamicParameters();
                // Applies the same SearchString and ProductPromotionMainId filters as
                // GetProductPromotionMain, but to the activity view.
                strSql.Append(" select * from dbo.view_Store_ProductPromotionMain_Activity t where 1=1  ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SearchString"].IsNotEmpty())
                    {
                        parameter.Add("SearchString", queryParam["SearchString"].ToString());
                        strSql.Append(" and t.Title like @SearchString ");
                    }
                    if (queryParam["ProductPromotionMainId"].IsNotEmpty())
                    {
                        parameter.Add("ProductPromotionMainId", queryParam["ProductPromotionMainId"].ToString());
                        strSql.Append(" and t.ProductPromotionMainId=@ProductPromotionMainId ");
                    }
                }
                if (pagination == null)
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ResProductPromotionMainActivity>(strSql.ToString(), parameter);
                }
                else
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ResProductPromotionMainActivity>(strSql.ToString(), parameter, pagination);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        public IEnumerable<ResProductPromotionDetail> GetProductPromotionDetail(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                Dapper.DynamicParameters parameter = new Dapper.DynamicParameters();
                // ProductPromotionMainId is the only filter for detail rows; without it, all
                // detail rows, or one page of them, are returned.
                strSql.Append(" select * from dbo.view_Store_ProductPromotionDetail t where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["ProductPromotionMainId"].IsNotEmpty())
                    {
                        parameter.Add("ProductPromotionMainId", queryParam["ProductPromotionMainId"].ToString());
                        strSql.Append(" and t.ProductPromotionMainId=@ProductPromotionMainId ");
                    }
                }
                if (pagination == null)
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ResProductPromotionDetail>(strSql.ToString(), parameter);
                }
                else
                {
                    return this.BaseRepository("ZJBaseDbRead").FindList<ResProductPromotionDetail>(strSql.ToString(), parameter, pagination);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        #endregion
    }
}
