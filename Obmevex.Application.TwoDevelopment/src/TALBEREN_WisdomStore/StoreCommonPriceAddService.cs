/*
 * Rows of Store_CommonPriceAdd are read and written through the repository that
 * RepositoryFactory.BaseRepository returns for the name WSDataLink. The list queries are built as
 * SQL text: the constructor stores the shared column list in fieldSql, and each query puts SELECT
 * before it and a base WHERE after it. Each non-empty key in the queryJson object then adds one
 * AND condition, and its value is bound as a Dapper parameter rather than placed in the text.
 * Single-row reads, predicate reads, deletes and saves use the typed methods of the repository
 * instead. Every method rethrows ExceptionEx as is and converts other exceptions through
 * ExceptionEx.ThrowServiceException.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Text;
using Dapper;
using Obmevex.Util;
using Obmevex.DataBase.Repository;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描    述：常规附加费设置记录
    /// </summary>
    public class StoreCommonPriceAddService : RepositoryFactory
    {
        #region 构造函数和属性

        /// <summary>
        /// This column list is shared by every SQL-built query here. It ends in whitespace after
        /// its last column, so more columns or a FROM clause can be appended to it directly.
        /// </summary>
        private string fieldSql;

        public StoreCommonPriceAddService()
        {
            // Every column carries the alias t, so any FROM clause used with this list must also
            // alias the table as t.
            fieldSql = @"
                t.PriceAddId,
                t.PriceAddEnCode,
                t.CategoryId,
                t.ConditionId,
                t.PriceAddName,
                t.NickName,
                t.Note,
                t.BatchMark,
                t.GoldPriceMark,
                t.BaseFeeMark,
                t.DefaultModel,
                t.DefaultCateogry,
                t.AddPriceValue,
                t.GoldPriceCategory,
                t.GoldPriceUnitA,
                t.GoldPriceUnitB,
                t.EnableMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
                ,t.WorkFeeCategory,
                t.AddWorkFeeValue

            ";
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件Json</param>
        /// <returns>返回列表</returns>
        public IEnumerable<CommonPriceAddEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // The parameter set starts empty. A parameter is added only together with the
                // condition that names it, so the SQL text and the parameters always match.
                var dp = new DynamicParameters(new { });
                sb.Append("SELECT ");
                sb.Append(fieldSql);
                // The (nolock) table hint makes SQL Server read without taking shared locks. The
                // 1=1 lets every optional condition below begin with and. DeleteMark=0 keeps only
                // rows whose mark is exactly 0, so rows with a NULL DeleteMark are left out as
                // well.
                sb.Append(" FROM Store_CommonPriceAdd t(nolock)  where 1=1 and  DeleteMark=0 ");
                // With no queryJson, the query returns every row whose DeleteMark is 0, with no
                // other filter.
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    if (!queryParam["PriceAddId"].IsEmpty())
                    {
                        string PriceAddId = queryParam["PriceAddId"].ToString();
                        dp.Add("PriceAddId", PriceAddId);
                        sb.Append(" and PriceAddId =@PriceAddId ");
                    }
                    if (!queryParam["PriceAddIds"].IsEmpty())
                    {
                        // The comma list becomes a List<string>, which Dapper expands into one
                        // parameter per element for the IN clause; for example, "a,b" gives an IN
                        // over two parameters holding a and b. Entries are not trimmed and empty
                        // entries are kept, so "a, b" looks for " b" with its leading space.
                        List<string> PriceAddId = queryParam["PriceAddIds"].ToString().Split(',').ToList();
                        dp.Add("PriceAddIds", PriceAddId);
                        sb.Append(" and PriceAddId in @PriceAddIds ");
                    }
                    if (!queryParam["NoPriceAddIds"].IsEmpty())
                    {
                        // The ids are split the same way as PriceAddIds but used with NOT IN to
                        // exclude them. If both keys are given, both conditions apply, so the
                        // result is the first list minus the second.
                        List<string> PriceAddId = queryParam["NoPriceAddIds"].ToString().Split(',').ToList();
                        dp.Add("NoPriceAddIds", PriceAddId);
                        sb.Append(" and PriceAddId not in @NoPriceAddIds ");
                    }
                    if (!queryParam["CategoryId"].IsEmpty())
                    {
                        // The conditions are joined with AND in the order of the checks. For
                        // example, {"CategoryId":"c1","EnableMark":"1"} appends "and CategoryId
                        // =@CategoryId" and then "and EnableMark =@EnableMark".
                        dp.Add("CategoryId", queryParam["CategoryId"].ToString());
                        sb.Append(" and CategoryId =@CategoryId ");
                    }
                    if (!queryParam["ConditionId"].IsEmpty())
                    {
                        string ConditionId = queryParam["ConditionId"].ToString();
                        dp.Add("ConditionId", ConditionId);
                        sb.Append(" and ConditionId =@ConditionId ");
                    }
                    if (!queryParam["EnableMark"].IsEmpty())
                    {
                        dp.Add("EnableMark", queryParam["EnableMark"].ToString());
                        sb.Append(" and EnableMark =@EnableMark ");
                    }
                }
                // The built text runs with its parameters on the WSDataLink repository. No ORDER
                // BY is added, so the database decides the row order.
                return this.BaseRepository("WSDataLink").FindList<CommonPriceAddEntity>(sb.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // An error that is not an ExceptionEx is converted by ThrowServiceException,
                    // and the returned value is thrown.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件Json</param>
        /// <returns>返回分页列表</returns>
        public IEnumerable<CommonPriceAddEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Only enabled rows appear here. Under SQL NULL comparison rules, DeleteMark<>1
                // drops rows marked 1 and also rows whose DeleteMark is NULL. This query has no
                // nolock hint.
                string strSql = @" 1=1 and t.EnableMark=1 and t.DeleteMark<>1 ";
                var dp = new DynamicParameters(new { });
                // The string is parsed without the emptiness check that GetList makes, so callers
                // pass a JSON object. Only the keyword and CategoryId keys are read.
                var queryParam = queryJson.ToJObject();
                if (!queryParam["keyword"].IsEmpty())
                {
                    string keyword = queryParam["keyword"].ToString();
                    // The keyword is wrapped for a substring match; for example, ab becomes %ab%.
                    // Any % or _ typed into the keyword still acts as a LIKE wildcard.
                    dp.Add("keyword", "%" + keyword + "%");
                    // The parentheses keep the OR inside this single condition, so it cannot
                    // loosen the AND filters around it.
                    strSql += @" and (t.PriceAddEnCode like @keyword or t.PriceAddName like @keyword) ";
                }
                if (!queryParam["CategoryId"].IsEmpty())
                {
                    dp.Add("CategoryId", queryParam["CategoryId"].ToString());
                    // This fragment needs no trailing space because it is the last one appended to
                    // strSql.
                    strSql += @" and t.CategoryId = @CategoryId";
                }

                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT ");
                sb.Append(fieldSql);
                sb.Append(" FROM Store_CommonPriceAdd t ");
                // The filter string is built first and then put after the SELECT. The FindList
                // overload that takes the Pagination applies the paging.
                sb.Append(" where " + strSql);
                return this.BaseRepository("WSDataLink").FindList<CommonPriceAddEntity>(sb.ToString(), dp, pagination);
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
        /// 获取实体数据
        /// </summary>
        /// <param name="keyValue">记录主键</param>
        /// <returns>返回实体</returns>
        public CommonPriceAddEntity GetEntity(string keyValue)
        {
            try
            {
                // The repository's FindEntity does the key lookup on its own, and no DeleteMark or
                // EnableMark filter applies here.
                return this.BaseRepository("WSDataLink").FindEntity<CommonPriceAddEntity>(keyValue);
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
        ///  获取实体数据
        /// </summary>
        /// <param name="expression">条件表达式</param>
        /// <returns>返回列表</returns>
        public IEnumerable<CommonPriceAddEntity> GetEntitysByField(Expression<Func<CommonPriceAddEntity, bool>> expression)
        {
            try
            {
                // The predicate goes to the repository's IQueryable exactly as given. The SQL
                // conditions of the list methods, such as DeleteMark, do not apply.
                return this.BaseRepository("WSDataLink").IQueryable(expression);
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
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件Json</param>
        /// <returns>返回列表</returns>
        public IEnumerable<ResCommonPriceAddEntity> GetResCommonPriceAddList(string queryJson)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                var dp = new DynamicParameters(new { });
                sb.Append("SELECT ");
                sb.Append(fieldSql);
                // This uses the same column list and nolock read as GetList but has no DeleteMark
                // condition, so rows with any DeleteMark value can be returned. The PriceAddIds
                // and NoPriceAddIds keys are not read.
                sb.Append(" FROM Store_CommonPriceAdd t(nolock)  where 1=1 ");
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    if (!queryParam["PriceAddId"].IsEmpty())
                    {
                        string PriceAddId = queryParam["PriceAddId"].ToString();
                        dp.Add("PriceAddId", PriceAddId);
                        sb.Append(" and PriceAddId =@PriceAddId ");
                    }
                    if (!queryParam["CategoryId"].IsEmpty())
                    {
                        dp.Add("CategoryId", queryParam["CategoryId"].ToString());
                        sb.Append(" and CategoryId =@CategoryId ");
                    }
                    if (!queryParam["ConditionId"].IsEmpty())
                    {
                        string ConditionId = queryParam["ConditionId"].ToString();
                        dp.Add("ConditionId", ConditionId);
                        sb.Append(" and ConditionId =@ConditionId ");
                    }
                    if (!queryParam["EnableMark"].IsEmpty())
                    {
                        dp.Add("EnableMark", queryParam["EnableMark"].ToString());
                        sb.Append(" and EnableMark =@EnableMark ");
                    }
                }
                // Rows are read into ResCommonPriceAddEntity rather than CommonPriceAddEntity.
                return this.BaseRepository("WSDataLink").FindList<ResCommonPriceAddEntity>(sb.ToString(), dp);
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
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">记录主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The repository receives a predicate on PriceAddId, so the rows matching keyValue
                // are the ones deleted.
                this.BaseRepository("WSDataLink").Delete<CommonPriceAddEntity>(t => t.PriceAddId == keyValue);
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
        /// <param name="keyValue">记录主键</param>
        /// <param name="entity">实体数据</param>
        public void SaveEntity(string keyValue, CommonPriceAddEntity entity)
        {
            try
            {
                // A null keyValue and an empty one are treated the same and lead to an insert. Any
                // other value is taken as the key of the row to update.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify receives keyValue before Update runs, so anything it sets on the
                    // entity is part of the write.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create runs before Insert for the same reason: the values it assigns must be
                    // on the entity when the row is written.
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
