/*
 * Reads and writes rows of Store_ClientShopSearch through the "WSDataLink" connection. Each row
 * links a customer or, when CategoryId is 5, a customer group to a price-add entry and its
 * gold-weight and price flags. The read methods parse an optional JSON query string and turn each
 * non-empty key into an " and ..." clause with a Dapper parameter. Writes go through the
 * repository's Update, Insert and Delete. SaveEntity uses GetEntity and IsExistenceShop to keep
 * each (CustomerId, PriceAddId) pair from appearing twice among category-5 rows. An ExceptionEx is
 * rethrown as it is; any other exception is wrapped by ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreClientShopSearchService : RepositoryFactory
    {

        /// <summary>
        /// Shared column list for GetList, GetEntity and GetWcfList. It is set once in the
        /// constructor, and every column carries the alias t, so each query must alias the table as
        /// t.
        /// </summary>
        private string fieldSql;

        public StoreClientShopSearchService()
        {
            fieldSql = @"
                t.CustomerShopSearchId,
                t.CustomerId,
                t.CategoryId,
                t.PriceAddId,
                t.PriceMechanismId,
                t.GoldTypeId,
                t.MaxGoldWeight,
                t.MinGoldWeight,
                t.EnabledMark,
                t.DeleteMark,
                t.CreateDate,
                t.ModifyDate,
                t.PriceAddMark,
                t.GoldWeightMark,
                t.GoldWeightShopMark,
                t.GoldWeightJson,
                t.GoldPriceMark,
                t.FeePriceMark
            ";
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<dynamic> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // "where 1 = 1" lets each optional filter start with " and". The LEFT JOIN keeps
                // settings that have no matching Store_CommonPriceAdd row, with PriceAddName null.
                strSql.Append(",PriceAddName FROM Store_ClientShopSearch t LEFT JOIN Store_CommonPriceAdd b on t.PriceAddId = b.PriceAddId  where 1 = 1 ");

                var dp = new DynamicParameters(new { });
                // A null or empty queryJson adds no filters, so every row is returned.
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // A filter is added only when its key is present and not empty. Its value is
                    // bound as a string parameter, never spliced into the SQL.
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    if (!queryParam["CategoryId"].IsEmpty())
                    {
                        dp.Add("CategoryId", queryParam["CategoryId"].ToString(), DbType.String);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                    //启动标志
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString(), DbType.String);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                }
                // Rows come back as dynamic objects, so PriceAddName is available next to the
                // entity columns.
                return this.BaseRepository("WSDataLink").FindList<dynamic>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Non-ExceptionEx failures, such as SQL or JSON errors, are wrapped as service
                    // exceptions.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        public IEnumerable<dynamic> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {

                StringBuilder strSql = new StringBuilder();
                // For CategoryId 5, CustomerId holds a group id, so the display name comes from
                // Store_CustomerGroup.Title. For other categories it comes from
                // Client_CustomerMain.UserName. The category conditions in the two joins let at
                // most one of them match each row. DISTINCT removes rows repeated by the joins.
                strSql.Append(@"select DISTINCT t.CustomerShopSearchId, t.CustomerId, CASE 
        WHEN t.CategoryId = 5 THEN b.Title
        ELSE a.UserName
    END AS UserName, t.CategoryId, t.PriceAddId, c.PriceAddName,t.GoldWeightMark, t.GoldWeightJson, t.EnabledMark, t.PriceAddMark, t.GoldWeightShopMark, t.GoldPriceMark, t.FeePriceMark,t.CreateDate,t.ModifyDate
from Store_ClientShopSearch t
LEFT JOIN Client_CustomerMain a on t.CustomerId = a.CustomerId and t.CategoryId <>5
LEFT JOIN Store_CustomerGroup b on t.CustomerId = b.GroupId and t.CategoryId = 5
LEFT JOIN Store_CommonPriceAdd c on t.PriceAddId = c.PriceAddId  where 1 = 1");

                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    if (!queryParam["CategoryId"].IsEmpty())
                    {
                        dp.Add("CategoryId", queryParam["CategoryId"].ToString(), DbType.String);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                    // A case where the keyword matters: "ring" is bound as "%ring%", so it matches
                    // any name or PriceAddName that contains it.
                    if (!queryParam["Keyword"].IsEmpty())
                    {
                        dp.Add("Keyword", "%" + queryParam["Keyword"].ToString() + "%", DbType.String);
                        strSql.Append(" and (UserName like @Keyword or c.PriceAddName like @Keyword)");
                    }
                }
                // Paging is applied by the repository to this whole statement, filters included.
                return this.BaseRepository("WSDataLink").FindList<dynamic>(strSql.ToString(), dp, pagination);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientShopSearchEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // WITH(NOLOCK) reads without taking shared locks, so it can return uncommitted
                // data.
                strSql.Append(" FROM Store_ClientShopSearch t with(nolock) where 1 = 1 and CustomerShopSearchId = @CustomerShopSearchId ");
                var dp = new DynamicParameters(new { });
                dp.Add("CustomerShopSearchId", keyValue, DbType.String);
                // FirstOrDefault gives null when no row has this key. SaveEntity reads the
                // returned object directly.
                return this.BaseRepository("WSDataLink").FindList<ClientShopSearchEntity>(strSql.ToString(), dp).FirstOrDefault();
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
        /// Returns the effective price-add settings for one customer: the customer's own rows, plus
        /// default rows for price-adds the customer has not configured.
        /// </summary>
        public IEnumerable<ShopSearchSetting> GetNewList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                StringBuilder strSqlWhere = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // Stays "" when queryJson is empty. The query then looks for rows whose CustomerId
                // is the empty string.
                string CustomerId = "";
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    CustomerId = queryParam["CustomerId"].ToString();

                    // The filters are gathered apart from the main SQL because they are appended
                    // after the UNION. There t is the merged derived table, not
                    // Store_ClientShopSearch.
                    if (!queryParam["GoldWeightShopMark"].IsEmpty())
                    {
                        string GoldWeightShopMark = queryParam["GoldWeightShopMark"].ToString();
                        dp.Add("GoldWeightShopMark", GoldWeightShopMark, DbType.String);
                        strSqlWhere.Append(" and t.GoldWeightShopMark = @GoldWeightShopMark ");
                    }
                    if (!queryParam["PriceAddMark"].IsEmpty())
                    {
                        string PriceAddMark = queryParam["PriceAddMark"].ToString();
                        dp.Add("PriceAddMark", PriceAddMark, DbType.String);
                        strSqlWhere.Append(" and t.PriceAddMark = @PriceAddMark ");
                    }
                    if (queryParam["GoldPriceMark"].IsNotEmpty())
                    {
                        string GoldPriceMark = queryParam["GoldPriceMark"].ToString();
                        dp.Add("GoldPriceMark", GoldPriceMark, DbType.String);
                        strSqlWhere.Append(" and t.GoldPriceMark = @GoldPriceMark ");
                    }

                    if (!queryParam["AddPriceCategory"].IsEmpty())
                    {
                        string AddPriceCategory = queryParam["AddPriceCategory"].ToString();
                        dp.Add("AddPriceCategory", AddPriceCategory, DbType.String);
                        // Has no alias prefix; it resolves against the merged table's
                        // AddPriceCategory column.
                        strSqlWhere.Append(" and AddPriceCategory = @AddPriceCategory ");
                    }

                    if (!queryParam["CategoryId"].IsEmpty())
                    {
                        string CategoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", CategoryId, DbType.String);
                        strSqlWhere.Append(" and t.CategoryId = @CategoryId ");
                    }
                }
                // Always bound, even when empty, because both joins in the CTE reference
                // @CustomerId.
                dp.Add("CustomerId", CustomerId, DbType.String);

                // The CTE #tmp holds the customer's own settings: price relations joined to that
                // customer's Store_ClientShopSearch rows and to their Store_ClientAddPrice. The
                // first UNION branch takes defaults from rows with CustomerId '' and PriceAddMark
                // 1, limited to enabled, not-deleted Store_CommonPriceAdd entries, and drops any
                // PriceAddId already in #tmp. For example, if the customer has P1 and the defaults
                // cover P1 and P2, P1 comes from #tmp and P2 from the defaults. Missing values
                // become CategoryId 3, PriceAddMark 1 and weights 0.
                strSql.Append(@"  WITH #tmp AS( SELECT b.ClientAddPriceId,t.CustomerShopSearchId,t.CustomerId,ISNULL(t.CategoryId,3) CategoryId,a.PriceAddId,a.PriceMechanismId,ISNULL(a.GoldTypeId,'') GoldTypeId,ISNULL(a.ClassificationId,'') ClassificationId,ISNULL(t.MaxGoldWeight,0) MaxGoldWeight,ISNULL(t.MinGoldWeight,0) MinGoldWeight,a.EnabledMark,a.DeleteMark,ISNULL(t.PriceAddMark,1) PriceAddMark,ISNULL(t.GoldWeightMark ,0) GoldWeightMark ,ISNULL(t.GoldWeightShopMark,0) GoldWeightShopMark,b.AddPriceCategory,t.GoldWeightJson,t.GoldPriceMark,t.FeePriceMark, ISNULL(b.GroupGoldWeight ,0) GroupGoldWeight
                           FROM Store_ProductPriceRelation a WITH(NOLOCK)
                INNER JOIN  dbo.Store_ClientShopSearch t WITH(NOLOCK)   ON a.PriceAddId=t.PriceAddId AND t.CustomerId=@CustomerId
                LEFT JOIN dbo.Store_ClientAddPrice b WITH(NOLOCK) ON a.PriceAddId=b.PriceAddId AND b.CustomerId=@CustomerId
                WHERE 1=1 )
                SELECT * FROM (SELECT * FROM (SELECT '' ClientAddPriceId,NULL CustomerShopSearchId,NULL CustomerId,ISNULL(t.CategoryId,3) CategoryId,a.PriceAddId,a.PriceMechanismId,ISNULL(a.GoldTypeId,'') GoldTypeId,ISNULL(a.ClassificationId,'') ClassificationId,ISNULL(t.MaxGoldWeight,0) MaxGoldWeight,ISNULL(t.MinGoldWeight,0) MinGoldWeight,a.EnabledMark,a.DeleteMark,ISNULL(t.PriceAddMark,1) PriceAddMark,ISNULL(t.GoldWeightMark ,0) GoldWeightMark ,ISNULL(t.GoldWeightShopMark,0) GoldWeightShopMark,b.DefaultCateogry AddPriceCategory,t.GoldWeightJson,t.GoldPriceMark,t.FeePriceMark,0 GroupGoldWeight
                           FROM Store_ProductPriceRelation a WITH(NOLOCK)
                INNER  JOIN  dbo.Store_ClientShopSearch t WITH(NOLOCK)   ON a.PriceAddId=t.PriceAddId AND  t.CustomerId='' AND t.PriceAddMark=1
                LEFT JOIN dbo.Store_CommonPriceAdd b WITH(NOLOCK) ON a.PriceAddId=b.PriceAddId
                WHERE 1=1 AND b.EnableMark=1 AND ISNULL(b.DeleteMark,0)=0) a WHERE 1=1 AND NOT EXISTS(SELECT * FROM  #tmp b WHERE a.PriceAddId=b.PriceAddId)
                UNION 
                SELECT * FROM #tmp
                ) t
                --CROSS APPLY (SELECT MIN(c.AddPriceValue) MinIntervalValue,MAX(c.AddPriceValue) MaxIntervalValue FROM dbo.Store_ClientAddPriceBatch c WITH(NOLOCK) WHERE c.ClientAddPriceId=t.ClientAddPriceId) c1
                where 1=1 " + strSqlWhere.ToString() + @"
                             ");
                // Each merged row maps onto ShopSearchSetting by column name.
                return this.BaseRepository("WSDataLink").FindList<ShopSearchSetting>(strSql.ToString(), dp);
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
        /// Only CustomerId from queryJson affects the result. The SQL below filters by nothing
        /// else.
        /// </summary>
        public IEnumerable<PriceAddRelationModel> GetPriceAddRelationList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                StringBuilder strSqlWhere = new StringBuilder();
                // Defaults to "", which matches rows stored with an empty CustomerId.
                string CustomerId = "";
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    CustomerId = queryParam["CustomerId"].ToString();

                    if (!queryParam["GoldWeightShopMark"].IsEmpty())
                    {
                        string GoldWeightShopMark = queryParam["GoldWeightShopMark"].ToString();
                        strSqlWhere.Append(" and t.GoldWeightShopMark =" + GoldWeightShopMark + " ");
                    }
                    if (!queryParam["PriceAddMark"].IsEmpty())
                    {
                        string PriceAddMark = queryParam["PriceAddMark"].ToString();
                        strSqlWhere.Append(" and t.PriceAddMark =" + PriceAddMark + " ");
                    }
                    if (!queryParam["AddPriceCategory"].IsEmpty())
                    {
                        string AddPriceCategory = queryParam["AddPriceCategory"].ToString();
                        strSqlWhere.Append(" and t.AddPriceCategory =" + AddPriceCategory + " ");
                    }

                }

                // The WHERE on b.CustomerId discards relation rows with no matching
                // Store_ClientShopSearch row, so the LEFT JOIN returns only matched pairs.
                strSql.Append(@" SELECT  a.PriceAddId,a.PriceMechanismId,a.GoldTypeId,a.ClassificationId,a.ParameterA,a.ParameterB,b.PriceAddMark,b.GoldWeightMark,b.GoldWeightShopMark,b.MaxGoldWeight,b.MinGoldWeight,b.GoldWeightShopMark,b.EnabledMark,b.DeleteMark,b.CreateDate
                     FROM dbo.Store_ProductPriceRelation a with(nolock)
                    LEFT JOIN  dbo.Store_ClientShopSearch b with(nolock)  ON b.PriceAddId=a.PriceAddId
                    WHERE 1=1 AND b.CustomerId=@CustomerId ");
                var dp = new DynamicParameters(new { });
                dp.Add("CustomerId", CustomerId, DbType.String);
                // Uses a fresh RepositoryFactory instead of this, but the same "WSDataLink"
                // connection name.
                return new RepositoryFactory().BaseRepository("WSDataLink").FindList<PriceAddRelationModel>(strSql.ToString(), dp);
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes by CustomerShopSearchId only; the other columns are not checked.
                this.BaseRepository("WSDataLink").Delete<ClientShopSearchEntity>(t => t.CustomerShopSearchId == keyValue);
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
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public bool SaveEntity(string keyValue, ClientShopSearchEntity entity)
        {
            try
            {
                // A non-empty key means edit. Otherwise a new row is inserted with a GUID from
                // Create.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // If no row has keyValue, ss is null and reading ss.CategoryId throws. That
                    // surfaces as a service exception.
                    var ss = GetEntity(keyValue);
                    // The stored row's CategoryId chooses the path, not the entity's. When a
                    // category-5 row keeps the same customer and price-add, it is updated without
                    // a duplicate check, because the row itself would count as its own duplicate.
                    if (ss.CategoryId == 5)
                    {
                        if (ss?.CustomerId == entity.CustomerId)
                        {
                            if (ss?.PriceAddId == entity.PriceAddId)
                            {
                                entity.Modify(keyValue);
                                return this.BaseRepository("WSDataLink").Update(entity) > 0;
                            }
                        }
                    }

                    // The category-5 pair changed, so the update goes ahead only if no category-5
                    // row already has the new pair. For example, moving group G1 from P1 to P2
                    // when G1/P2 exists returns false and writes nothing.
                    if (ss.CategoryId == 5)
                    {
                        if (!IsExistenceShop(entity.CustomerId, entity.PriceAddId))
                        {
                            entity.Modify(keyValue);
                            return this.BaseRepository("WSDataLink").Update(entity) > 0;
                        }
                    }
                    else
                    {
                        // Rows of other categories are updated without any duplicate check.
                        entity.Modify(keyValue);
                        return this.BaseRepository("WSDataLink").Update(entity) > 0;
                    }
                }
                else
                {
                    // New rows of any category are refused when a category-5 row with the same
                    // customer and price-add exists.
                    if (!IsExistenceShop(entity.CustomerId, entity.PriceAddId))
                    {
                        entity.Create();
                        return this.BaseRepository("WSDataLink").Insert(entity) > 0;
                    }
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
            // Reached when a duplicate check refused the save.
            return false;
        }

        /// <summary>
        /// Counts only category-5 rows. The query always yields one row whose RecordExists is 1 or
        /// 0, and the loop turns that into a bool.
        /// </summary>
        public bool IsExistenceShop(string customerId, string priceAddId)
        {
            var sql = @"SELECT CASE WHEN EXISTS (
							select 1 from Store_ClientShopSearch where CategoryId = 5 and CustomerId=@CustomerId and PriceAddId =@PriceAddId
						) THEN 1 ELSE 0 END AS RecordExists";
            var dp = new DynamicParameters(new { });
            dp.Add("CustomerId", customerId, DbType.String);
            dp.Add("PriceAddId", priceAddId, DbType.String);
            foreach (var i in this.BaseRepository("WSDataLink").FindList<dynamic>(sql, dp))
            {
                //判断将要添加的参数是否已经存在
                if (i.RecordExists > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerable<ClientShopSearchEntity> GetWcfList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ClientShopSearch t with(nolock) where 1 = 1 ");
                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    // A comma list becomes numbered parameters. For example, "A,B" binds
                    // @CustomerIds0='A' and @CustomerIds1='B' and appends "in
                    // (@CustomerIds0,@CustomerIds1)". An empty item, as in "A,", binds ''.
                    if (queryParam["CustomerIds"].IsNotEmpty())
                    {
                        List<string> list = queryParam["CustomerIds"].ToString().Split(',').ToList();
                        List<string> idParams = new List<string>();
                        for (int i = 0; i < list.Count; i++)
                        {
                            dp.Add("CustomerIds" + i, list[i], DbType.String);
                            idParams.Add("@CustomerIds" + i);
                        }
                        strSql.Append(" and t.CustomerId in (" + string.Join(",", idParams) + ") ");
                    }
                    // Filters combine with AND, so CustomerId and CustomerIds must both match when
                    // both are given.
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        dp.Add("CategoryId", queryParam["CategoryId"].ToString(), DbType.String);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                    if (queryParam["CustomerShopSearchId"].IsNotEmpty())
                    {
                        dp.Add("CustomerShopSearchId", queryParam["CustomerShopSearchId"].ToString(), DbType.String);
                        strSql.Append(" and t.CustomerShopSearchId = @CustomerShopSearchId ");
                    }
                    if (queryParam["PriceAddId"].IsNotEmpty())
                    {
                        dp.Add("PriceAddId", queryParam["PriceAddId"].ToString(), DbType.String);
                        strSql.Append(" and t.PriceAddId = @PriceAddId ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString(), DbType.String);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                }
                // Maps onto ClientShopSearchEntity, using only the columns in fieldSql.
                return this.BaseRepository("WSDataLink").FindList<ClientShopSearchEntity>(strSql.ToString(), dp);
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
    }
}
