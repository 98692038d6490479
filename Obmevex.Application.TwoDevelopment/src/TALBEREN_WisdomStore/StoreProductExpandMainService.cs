/*
 * Reads and writes Store_ProductExpandMain rows. The list queries build a SELECT from a column
 * list and "where 1=1", add a ProductId filter and a ProductIds IN filter when the JSON query has
 * them, and bind every value through Dapper's DynamicParameters. They run against the repository
 * named WSDBRead, while GetEntity, DeleteEntity and SaveEntity use the one named WSDataLink.
 * GetPageList and GetExpandPageList page only when a Pagination is given. Each method rethrows an
 * ExceptionEx as is and passes other exceptions to ExceptionEx.ThrowServiceException.
 */
using Newtonsoft.Json.Linq;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreProductExpandMainService : RepositoryFactory
    {
        #region 获取数据
        /// <summary>
        /// Full column list for ProductExpandMainEntity, used by GetList and GetPageList;
        /// GetExpandPageList has its own shorter list. A column added to the entity must be added
        /// here before these queries select it.
        /// </summary>
        private string fieldSql;
        public StoreProductExpandMainService()
        {
            fieldSql = @"
                t.ProductExpandMainId,
                t.SupplierId,
                t.ProductId,
                t.PriceAddId,
                t.GoodsNo,
                t.InternalGoodsNo,
                t.Title,
                t.ZhaiYao,
                t.Content,
                t.CoverPicture,
                t.VideoUrl,
                t.CategoryId,
                t.CategoryName,
                t.CategoryItemId,
                t.CategoryItemName,
                t.GoldTypeId,
                t.GoldTypeName,
                t.GoldTypeItemId,
                t.GoldTypeItemName,
                t.ClassificationId,
                t.ClassificationName,
                t.PriceMechanismId,
                t.PriceMechanismName,
                t.StockQuantity,
                t.CustPrice,
                t.SellPrice,
                t.CustSellPrice,
                t.MinGoldWeight,
                t.MaxGoldWeight,
                t.PreOrderMark,
                t.ParameterA,
                t.ParameterB,
                t.ParameterC,
                t.ParameterD,
                t.ParameterE,
                t.ParameterF,
                t.ParameterG,
                t.ParameterH,
                t.ParameterI,
                t.ParameterJ,
                t.ParameterK,
                t.SortCode,
                t.CreateDate,
                t.ModifyDate
            ";
        }
        /// <summary>
        /// 智慧门店商城_产品大类表列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ProductExpandMainEntity> GetList(string queryJson)
        {
            try
            {
                DynamicParameters dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // (nolock) makes SQL Server read without shared locks, so rows from uncommitted
                // transactions may appear in the results.
                strSql.Append(" FROM Store_ProductExpandMain t(nolock) ");
                // "1=1" lets each optional filter be appended as " and ..." whichever filters are
                // present.
                strSql.Append("  where 1=1 ");
                // An empty query string returns the whole table. Both filters may be given, and
                // they are ANDed: ProductId "p1" with ProductIds "p1,p2" returns only the rows of
                // p1.
                if (!queryJson.IsEmpty())
                {
                    JObject queryJo = queryJson.ToJObject();
                    if (!queryJo["ProductId"].IsEmpty())
                    {
                        var ProductId = queryJo["ProductId"].ToString();
                        dp.Add("ProductId", ProductId, DbType.String);
                        strSql.Append(" and ProductId = @ProductId ");
                    }
                    // Each comma-separated id gets its own numbered parameter, so only the
                    // generated names enter the SQL text and never the id values. For "a,b,c" the
                    // clause becomes "ProductId in (@ProductIds0,@ProductIds1,@ProductIds2)" with
                    // a, b and c bound to those names. Split keeps empty pieces and spaces, so
                    // "a,,b" binds an empty string and " b" keeps its leading space.
                    if (!queryJo["ProductIds"].IsEmpty())
                    {
                        List<string> ids = queryJo["ProductIds"].ToString().Split(',').ToList();
                        List<string> idParams = new List<string>();
                        for (int k = 0; k < ids.Count; k++)
                        {
                            dp.Add("ProductIds" + k, ids[k], DbType.String);
                            idParams.Add("@ProductIds" + k);
                        }
                        strSql.Append(" and ProductId in (" + string.Join(",", idParams) + ") ");
                    }
                }
                return this.BaseRepository("WSDBRead").FindList<ProductExpandMainEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with `throw;`, which keeps its stack trace. Any other
                // exception is converted once through ThrowServiceException.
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
        /// 智慧门店商城_产品大类表分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ProductExpandMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Builds the same SQL and parameters as GetList. GetList, GetPageList and
                // GetExpandPageList each have their own copy of the filter code, so a change to
                // the filters must be made in all three.
                DynamicParameters dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ProductExpandMain t(nolock) ");
                strSql.Append("  where 1=1 ");
                if (!queryJson.IsEmpty())
                {
                    JObject queryJo = queryJson.ToJObject();
                    if (!queryJo["ProductId"].IsEmpty())
                    {
                        var ProductId = queryJo["ProductId"].ToString();
                        dp.Add("ProductId", ProductId, DbType.String);
                        strSql.Append(" and ProductId = @ProductId ");
                    }
                    if (!queryJo["ProductIds"].IsEmpty())
                    {
                        List<string> ids = queryJo["ProductIds"].ToString().Split(',').ToList();
                        List<string> idParams = new List<string>();
                        for (int k = 0; k < ids.Count; k++)
                        {
                            dp.Add("ProductIds" + k, ids[k], DbType.String);
                            idParams.Add("@ProductIds" + k);
                        }
                        strSql.Append(" and ProductId in (" + string.Join(",", idParams) + ") ");
                    }
                }
                // Without a Pagination every matching row is returned, as in GetList. With one,
                // the pagination object goes to FindList together with the SQL.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ProductExpandMainEntity>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ProductExpandMainEntity>(strSql.ToString(), dp, pagination);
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
        /// 智慧门店商城_产品大类表实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ProductExpandMainEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up with the repository's FindEntity, passing keyValue alone,
                // without the fieldSql column list. It runs on WSDataLink, not the WSDBRead
                // repository that the list queries use.
                return this.BaseRepository("WSDataLink").FindEntity<ProductExpandMainEntity>(keyValue);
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
        /// Uses the same filters and paging rule as GetPageList, but selects a shorter column list
        /// and maps the rows into ResProductExpandMainEntity.
        /// </summary>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResProductExpandMainEntity> GetExpandPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Leaves out InternalGoodsNo, Title, ZhaiYao, Content, CoverPicture, VideoUrl,
                // stock, prices, gold weights, PreOrderMark and the Parameter columns. This query
                // cannot fill those values, so each result carries only ids, GoodsNo, the id/name
                // pairs, SortCode and dates.
                string expandFieldSql = @"
                t.ProductExpandMainId,
                t.SupplierId,
                t.ProductId,
                t.PriceAddId,
                t.GoodsNo,
                t.CategoryId,
                t.CategoryName,
                t.CategoryItemId,
                t.CategoryItemName,
                t.GoldTypeId,
                t.GoldTypeName,
                t.GoldTypeItemId,
                t.GoldTypeItemName,
                t.ClassificationId,
                t.ClassificationName,
                t.PriceMechanismId,
                t.PriceMechanismName,
                t.SortCode,
                t.CreateDate,
                t.ModifyDate
            ";
                DynamicParameters dp = new DynamicParameters(new { });
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(expandFieldSql);
                strSql.Append(" FROM Store_ProductExpandMain t(nolock) ");
                strSql.Append("  where 1=1 ");
                if (!queryJson.IsEmpty())
                {
                    JObject queryJo = queryJson.ToJObject();
                    if (!queryJo["ProductId"].IsEmpty())
                    {
                        var ProductId = queryJo["ProductId"].ToString();
                        dp.Add("ProductId", ProductId, DbType.String);
                        strSql.Append(" and ProductId = @ProductId ");
                    }
                    if (!queryJo["ProductIds"].IsEmpty())
                    {
                        List<string> ids = queryJo["ProductIds"].ToString().Split(',').ToList();
                        List<string> idParams = new List<string>();
                        for (int k = 0; k < ids.Count; k++)
                        {
                            dp.Add("ProductIds" + k, ids[k], DbType.String);
                            idParams.Add("@ProductIds" + k);
                        }
                        strSql.Append(" and ProductId in (" + string.Join(",", idParams) + ") ");
                    }
                }
                // A null pagination returns all matching rows; otherwise the pagination object is
                // passed to FindList.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResProductExpandMainEntity>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResProductExpandMainEntity>(strSql.ToString(), dp, pagination);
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

        #region 提交数据

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes the rows whose ProductExpandMainId equals keyValue, given as a lambda on
                // the entity.
                this.BaseRepository("WSDataLink").Delete<ProductExpandMainEntity>(t => t.ProductExpandMainId == keyValue);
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
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体对象</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ProductExpandMainEntity entity)
        {
            try
            {
                // A null or empty keyValue means insert: Create gives the entity a new Guid id, a
                // CreateDate and SortCode 99 before Insert. Any other keyValue means update:
                // Modify writes keyValue into the key and sets ModifyDate before Update, so any id
                // already on the entity is replaced by keyValue.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert(entity);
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
