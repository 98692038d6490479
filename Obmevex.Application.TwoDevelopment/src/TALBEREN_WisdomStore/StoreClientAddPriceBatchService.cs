/*
 * Reads and writes Store_ClientAddPriceBatch through the repository named WSDataLink, building SQL
 * text with StringBuilder and binding values through Dapper DynamicParameters. The constructor
 * fills fieldSql with the shared SELECT column list that GetList, GetPageList and
 * GetResAddPriceBatchList all prepend, and AddInParameters turns a comma-separated id list into
 * numbered parameters for IN clauses. Filters come from a JSON query string: each recognized key
 * adds one AND condition, and absent or empty keys add nothing. Every method catches exceptions,
 * rethrows ExceptionEx unchanged and wraps anything else with ThrowServiceException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Dapper;
using Obmevex.Util;
using Obmevex.DataBase.Repository;
using System.Linq.Expressions;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreClientAddPriceBatchService : RepositoryFactory
    {
        public StoreClientAddPriceBatchService()
        {
            // Lists every column of the table under alias t, so each query that uses it must alias
            // Store_ClientAddPriceBatch as t, and a column added to the entity must also be added
            // here or it comes back unset from these queries.
            fieldSql = @"
                t.ClientAddPriceBatchId,
                t.ClientAddPriceId,
                t.PriceSonAddId,
                t.PriceSonAddName,
                t.StartSearch,
                t.EndSearch,
                t.AddPriceCategory,
                t.AddPriceValue,
                t.AddPriceRuleMark,
                t.AddPriceRuleValue,
                t.ExtendedSearchA,
                t.ExtendedSearchB,
                t.ExtendedSearchC,
                t.ExtendedSearchD,
                t.ExtendedSearchE,
                t.ExtendedSearchF,
                t.ExtendedSearchG,
                t.ExtendedSearchH,
                t.Note,
                t.SortCode,
                t.EnableMark,
                t.DeleteMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }
        /// <summary>
        /// Assigned only in the constructor and read by the three list queries.
        /// </summary>
        private string fieldSql;

        private static string AddInParameters(DynamicParameters dp, string prefix, List<string> values)
        {
            var names = new List<string>();
            for (var i = 0; i < values.Count; i++)
            {
                string name = prefix + i;
                dp.Add(name, values[i], DbType.String);
                names.Add("@" + name);
            }
            return string.Join(",", names);
        }
        public IEnumerable<ClientAddPriceBatchEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // WHERE 1=1 lets every optional filter below begin with AND. WITH(NOLOCK) reads
                // without taking shared locks, so rows not yet committed by other transactions can
                // appear. No EnableMark or DeleteMark test is applied, so disabled and marked rows
                // come back too.
                strSql.Append(" FROM Store_ClientAddPriceBatch t WITH(NOLOCK)  where 1=1 ");

                var dp = new DynamicParameters(new { });
                // An empty queryJson skips all filters, and the whole table is returned.
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (!queryParam["ClientAddPriceBatchId"].IsEmpty())
                    {
                        string ClientAddPriceBatchId = queryParam["ClientAddPriceBatchId"].ToString();
                        strSql.Append(" and ClientAddPriceBatchId =@ClientAddPriceBatchId ");
                        dp.Add("ClientAddPriceBatchId", ClientAddPriceBatchId, DbType.String);
                    }
                    if (!queryParam["ClientAddPriceBatchIds"].IsEmpty())
                    {
                        // A value of a,b splits into two ids; empty pieces, as from a trailing
                        // comma, become parameters holding empty strings.
                        var ClientAddPriceBatchIds = queryParam["ClientAddPriceBatchIds"].ToString().Split(',').ToList();
                        strSql.Append(" and ClientAddPriceBatchId  in (" + AddInParameters(dp, "ClientAddPriceBatchIds", ClientAddPriceBatchIds) + ") ");
                    }
                    #region 
                    // A single-id filter and a list filter on the same column can both be given;
                    // they are ANDed, so a row must equal the single id and also be in the list.
                    if (!queryParam["ClientAddPriceId"].IsEmpty())
                    {
                        string ClientAddPriceId = queryParam["ClientAddPriceId"].ToString();
                        strSql.Append(" and ClientAddPriceId =@ClientAddPriceId ");
                        dp.Add("ClientAddPriceId", ClientAddPriceId, DbType.String);
                    }
                    if (!queryParam["ClientAddPriceIds"].IsEmpty())
                    {
                        var ClientAddPriceIds = queryParam["ClientAddPriceIds"].ToString().Split(',').ToList();
                        strSql.Append(" and ClientAddPriceId in (" + AddInParameters(dp, "ClientAddPriceIds", ClientAddPriceIds) + ") ");
                    }
                    #endregion
                    #region 
                    if (!queryParam["PriceSonAddId"].IsEmpty())
                    {
                        string PriceSonAddId = queryParam["PriceSonAddId"].ToString();
                        strSql.Append(" and PriceSonAddId =@PriceSonAddId ");
                        dp.Add("PriceSonAddId", PriceSonAddId, DbType.String);
                    }
                    if (!queryParam["PriceSonAddIds"].IsEmpty())
                    {
                        var PriceSonAddIds = queryParam["PriceSonAddIds"].ToString().Split(',').ToList();
                        strSql.Append(" and PriceSonAddId in (" + AddInParameters(dp, "PriceSonAddIds", PriceSonAddIds) + ") ");
                    }
                    #endregion
                }
                // FindList without pagination returns every matching row.
                return this.BaseRepository("WSDataLink").FindList<ClientAddPriceBatchEntity>(strSql.ToString(), dp);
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
        public IEnumerable<ClientAddPriceBatchEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Keeps only active rows: EnableMark must be 1 and DeleteMark not 1; a NULL
                // DeleteMark fails the <> test in SQL, so such rows are dropped as well.
                string sqlWhere =" 1=1 and t.EnableMark=1 and t.DeleteMark<>1 ";
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });

                // keyword is wrapped in % signs for a contains match on c.PriceAddName from the
                // customer table; because this tests a left-joined column, rows with no matching
                // customer drop out whenever keyword is set.
                if (!queryParam["keyword"].IsEmpty())
                {
                    string keyword = queryParam["keyword"].ToString();
                    sqlWhere = sqlWhere + " and c.PriceAddName like @keyword";
                    dp.Add("keyword", "%" + keyword + "%", DbType.String);
                }
                // Filters on the parent record's CustomerId, so batch rows without a parent row
                // are excluded once ClientId is given.
                if (!queryParam["ClientId"].IsEmpty())
                {
                    string ClientId = queryParam["ClientId"].ToString();
                    sqlWhere = sqlWhere + " and p.CustomerId =@ClientId ";
                    dp.Add("ClientId", ClientId, DbType.String);
                }
                // Here ClientAddPriceId is a comma list built into OR tests instead of an IN list.
                // For a,b the loop yields t.ClientAddPriceId =@ClientAddPriceId0 or
                // t.ClientAddPriceId =@ClientAddPriceId1 or, and the Substring removes the last
                // three characters so the trailing or is gone before the group is wrapped in
                // parentheses.
                if (!queryParam["ClientAddPriceId"].IsEmpty())
                {
                    string sqlParam = "";
                    var ClientAddPriceIds = queryParam["ClientAddPriceId"].ToString().Split(',');
                    for (var i = 0; i < ClientAddPriceIds.Length; i++)
                    {
                        sqlParam = sqlParam + " t.ClientAddPriceId =@ClientAddPriceId" + i + " or ";
                        dp.Add("ClientAddPriceId" + i, ClientAddPriceIds[i], DbType.String);
                    }

                    // Split on a non-null string yields at least one piece, so sqlParam is never
                    // empty at this point and the parenthesized group is always added.
                    if (!string.IsNullOrEmpty(sqlParam))
                    {
                        sqlParam = sqlParam.Substring(0, sqlParam.Length - 3);
                        sqlWhere = sqlWhere + " and (" + sqlParam + ")";
                    }
                }

                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // No NOLOCK hint here, unlike the other two list queries.
                strSql.Append(" FROM Store_ClientAddPriceBatch t ");
                // The joins serve only the keyword and ClientId filters; fieldSql selects t
                // columns alone, so the joined tables add no fields to the result.
                strSql.Append(" left join Store_ClientAddPrice p on(t.ClientAddPriceId=p.ClientAddPriceId) ");
                strSql.Append(" left join Client_CustomerMain c on(p.CustomerId=c.CustomerId) ");
                strSql.Append(" where " + sqlWhere);
                // The pagination object is passed to the repository together with the built SQL
                // and parameters.
                return this.BaseRepository("WSDataLink").FindList<ClientAddPriceBatchEntity>(strSql.ToString(), dp, pagination);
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
        public ClientAddPriceBatchEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks up a single entity by the key given; no SQL is written here, so the lookup
                // rests on the entity mapping.
                return this.BaseRepository("WSDataLink").FindEntity<ClientAddPriceBatchEntity>(keyValue);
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
        public IEnumerable<ClientAddPriceBatchEntity> GetEntitysByField(Expression<Func<ClientAddPriceBatchEntity, bool>> expression)
        {
            try
            {
                // The expression goes to the repository's IQueryable with no paging or flag test
                // added, so callers must include EnableMark or DeleteMark conditions themselves if
                // they want them.
                return this.BaseRepository("WSDataLink").IQueryable<ClientAddPriceBatchEntity>(expression);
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
        /// 获取 客户钉价 钉价项 钉价项分段页面数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResClientAddPriceBatchEntity> GetResAddPriceBatchList(string queryJson, Pagination pagination)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Builds the same filters as GetList, written with the t(nolock) table hint form,
                // but the rows are mapped to ResClientAddPriceBatchEntity.
                strSql.Append(" FROM Store_ClientAddPriceBatch t(nolock)  where 1=1 ");

                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (!queryParam["ClientAddPriceBatchId"].IsEmpty())
                    {
                        string ClientAddPriceBatchId = queryParam["ClientAddPriceBatchId"].ToString();
                        strSql.Append(" and ClientAddPriceBatchId =@ClientAddPriceBatchId ");
                        dp.Add("ClientAddPriceBatchId", ClientAddPriceBatchId, DbType.String);
                    }
                    if (!queryParam["ClientAddPriceBatchIds"].IsEmpty())
                    {
                        var ClientAddPriceBatchIds = queryParam["ClientAddPriceBatchIds"].ToString().Split(',').ToList();
                        strSql.Append(" and ClientAddPriceBatchId  in (" + AddInParameters(dp, "ClientAddPriceBatchIds", ClientAddPriceBatchIds) + ") ");
                    }
                    #region 
                    if (!queryParam["ClientAddPriceId"].IsEmpty())
                    {
                        string ClientAddPriceId = queryParam["ClientAddPriceId"].ToString();
                        strSql.Append(" and ClientAddPriceId =@ClientAddPriceId ");
                        dp.Add("ClientAddPriceId", ClientAddPriceId, DbType.String);
                    }
                    if (!queryParam["ClientAddPriceIds"].IsEmpty())
                    {
                        var ClientAddPriceIds = queryParam["ClientAddPriceIds"].ToString().Split(',').ToList();
                        strSql.Append(" and ClientAddPriceId in (" + AddInParameters(dp, "ClientAddPriceIds", ClientAddPriceIds) + ") ");
                    }
                    #endregion
                    #region 
                    if (!queryParam["PriceSonAddId"].IsEmpty())
                    {
                        string PriceSonAddId = queryParam["PriceSonAddId"].ToString();
                        strSql.Append(" and PriceSonAddId =@PriceSonAddId ");
                        dp.Add("PriceSonAddId", PriceSonAddId, DbType.String);
                    }
                    if (!queryParam["PriceSonAddIds"].IsEmpty())
                    {
                        var PriceSonAddIds = queryParam["PriceSonAddIds"].ToString().Split(',').ToList();
                        strSql.Append(" and PriceSonAddId in (" + AddInParameters(dp, "PriceSonAddIds", PriceSonAddIds) + ") ");
                    }
                    #endregion
                }
                // The pagination argument goes to the repository when given; without one the full
                // filtered list comes back.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<ResClientAddPriceBatchEntity>(strSql.ToString(), dp);
                }
                return this.BaseRepository("WSDataLink").FindList<ResClientAddPriceBatchEntity>(strSql.ToString(), dp, pagination);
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

        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Uses the repository Delete with a predicate on ClientAddPriceBatchId and does
                // not set DeleteMark.
                this.BaseRepository("WSDataLink").Delete<ClientAddPriceBatchEntity>(t => t.ClientAddPriceBatchId == keyValue);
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
        public void SaveEntity(string keyValue, ClientAddPriceBatchEntity entity)
        {
            try
            {
                // A null or empty keyValue leads to Create and Insert; otherwise Modify copies
                // keyValue into the entity's key, replacing any id it carried, and Update is
                // called.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create sets the GUID key, CreateDate and the EnableMark 1 and DeleteMark 0
                    // flags that GetPageList requires, so it must run before Insert.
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
    }
}
