/*
 * Reads and writes rows of Store_SpecialDetails. Every read method starts from SELECT fieldSql
 * FROM Store_SpecialDetails t with(nolock) where 1=1, then appends one AND condition for each
 * non-empty key it accepts from the queryJson object, binding values through a Dapper
 * DynamicParameters object. The read methods differ only in which keys they honour, whether they
 * page and whether they return a list or a single row, so a new filter must be added to each
 * method that should use it. List queries run on WSDBRead, while key lookups and writes run on
 * WSDataLink, and DeleteEntity opens its own transaction when given several keys.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：专题详细     
    /// </summary>
    public class StoreSpecialDetailsService : RepositoryFactory
    {
        #region 获取数据

        /// <summary>
        /// Column list shared by every SELECT here, aliased to t; only these eight columns are
        /// read, so any other property of SpecialDetailsEntity is left unset by these queries.
        /// </summary>
        private string fieldSql;
        public StoreSpecialDetailsService()
        {
            fieldSql = @"
                t.SpecialDetailId,
                t.SpecialTypeId,
                t.DataId,
                t.DataName,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate
            ";
        }
        /// <summary>
        /// 获取专题详细列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<SpecialDetailsEntity> GetList(string queryJson)
        {
            // Accepts the widest set of filters in this class: SpecialDetailId, EnabledMark and
            // SpecialTypeId as single values, and SpecialDetailIds, DataIds and SpecialTypeIds as
            // comma lists, all combined with AND.
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // with(nolock) reads without shared locks, so uncommitted rows can be seen; where
                // 1=1 lets every later filter start with and.
                strSql.Append(" FROM Store_SpecialDetails t with(nolock) where 1=1  ");
                // A null or empty queryJson adds no filter, and the whole table is returned.
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 专题详细ID
                    if (queryParam["SpecialDetailId"].IsNotEmpty())
                    {
                        dp.Add("SpecialDetailId", queryParam["SpecialDetailId"].ToString());
                        strSql.Append(" and t.SpecialDetailId =@SpecialDetailId ");
                    }
                    // 0草稿，1已发布
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        // The value is bound as the string form of the JSON token, so a JSON 1
                        // binds "1", and the database compares that with the column.
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString());
                        strSql.Append(" and t.EnabledMark =@EnabledMark ");
                    }

                    if (!queryParam["SpecialDetailIds"].IsEmpty())
                    {
                        // The string is split on commas without trimming: a,b,c gives three values
                        // that Dapper expands into an IN list, while a, b keeps the space in " b".
                        var codes = queryParam["SpecialDetailIds"].ToString().Split(',').ToList();
                        dp.Add("SpecialDetailIds", codes);
                        strSql.Append(" and t.SpecialDetailId  in @SpecialDetailIds ");
                    }

                    if (!queryParam["DataIds"].IsEmpty())
                    {
                        // Uses the same comma splitting, applied to the DataId column.
                        var codes = queryParam["DataIds"].ToString().Split(',').ToList();
                        dp.Add("DataIds", codes);
                        strSql.Append(" and t.DataId  in @DataIds ");
                    }
                    // SpecialTypeIds and SpecialTypeId can both be given; each adds its own
                    // condition, so a row must match both.
                    if (!queryParam["SpecialTypeIds"].IsEmpty())
                    {
                        var codes = queryParam["SpecialTypeIds"].ToString().Split(',').ToList();
                        dp.Add("SpecialTypeIds", codes);
                        strSql.Append(" and t.SpecialTypeId in @SpecialTypeIds ");
                    }

                    if (!queryParam["SpecialTypeId"].IsEmpty())
                    {
                        string specialTypeId = queryParam["SpecialTypeId"].ToString();
                        dp.Add("SpecialTypeId", specialTypeId);
                        strSql.Append(" and t.SpecialTypeId =@SpecialTypeId ");

                        // DataCategory has an effect only when SpecialTypeId is also given,
                        // because this check sits inside that branch. When present, it adds an
                        // EXISTS that keeps a row only if the Store_SpecialType row with the same
                        // SpecialTypeId has DataCategory 1.
                        if (!queryParam["DataCategory"].IsEmpty())
                        {
                            string dataCategory = queryParam["DataCategory"].ToString();
                            strSql.Append(" and  exists(SELECT 1 FROM dbo.Store_SpecialType a WITH(NOLOCK) WHERE a.DataCategory=1 and a.SpecialTypeId=t.SpecialTypeId) ");
                        }
                    }
                }
                // Returns all matches unpaged.
                return this.BaseRepository("WSDBRead").FindList<SpecialDetailsEntity>(strSql.ToString(), dp);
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
        /// 获取专题详细分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<SpecialDetailsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            // Builds the same query as GetList without the SpecialDetailIds and DataIds filters,
            // and always passes pagination to the repository.
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_SpecialDetails t with(nolock) where 1=1  ");
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 专题详细ID
                    if (queryParam["SpecialDetailId"].IsNotEmpty())
                    {
                        dp.Add("SpecialDetailId", queryParam["SpecialDetailId"].ToString());
                        strSql.Append(" and t.SpecialDetailId =@SpecialDetailId ");
                    }
                    // 0草稿，1已发布
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString());
                        strSql.Append(" and t.EnabledMark =@EnabledMark ");
                    }

                    if (!queryParam["SpecialTypeIds"].IsEmpty())
                    {
                        var codes = queryParam["SpecialTypeIds"].ToString().Split(',').ToList();
                        dp.Add("SpecialTypeIds", codes);
                        strSql.Append(" and t.SpecialTypeId in @SpecialTypeIds ");
                    }

                    if (!queryParam["SpecialTypeId"].IsEmpty())
                    {
                        string specialTypeId = queryParam["SpecialTypeId"].ToString();
                        dp.Add("SpecialTypeId", specialTypeId);
                        strSql.Append(" and t.SpecialTypeId =@SpecialTypeId ");

                        if (!queryParam["DataCategory"].IsEmpty())
                        {
                            string dataCategory = queryParam["DataCategory"].ToString();
                            strSql.Append(" and  exists(SELECT 1 FROM dbo.Store_SpecialType a WITH(NOLOCK) WHERE a.DataCategory=1 and a.SpecialTypeId=t.SpecialTypeId) ");
                        }
                    }
                }
                return this.BaseRepository("WSDBRead").FindList<SpecialDetailsEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取专题详细实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public SpecialDetailsEntity GetEntity(string keyValue)
        {
            try
            {
                // Key lookup through WSDataLink, not through the WSDBRead connection used for the
                // lists.
                return this.BaseRepository("WSDataLink").FindEntity<SpecialDetailsEntity>(keyValue);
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
        /// 获取专题详细分页列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<SpecialDetailsEntity> GetWcfPageList(Pagination pagination, string queryJson)
        {
            // Accepts only SpecialDetailId, SpecialTypeIds and SpecialTypeId, so rows come back
            // whatever their EnabledMark is.
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_SpecialDetails t with(nolock) where 1=1  ");
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 专题详细ID
                    if (queryParam["SpecialDetailId"].IsNotEmpty())
                    {
                        dp.Add("SpecialDetailId", queryParam["SpecialDetailId"].ToString());
                        strSql.Append(" and t.SpecialDetailId =@SpecialDetailId ");
                    }
                    if (!queryParam["SpecialTypeIds"].IsEmpty())
                    {
                        var codes = queryParam["SpecialTypeIds"].ToString().Split(',').ToList();
                        dp.Add("SpecialTypeIds", codes);
                        strSql.Append(" and t.SpecialTypeId in @SpecialTypeIds ");
                    }

                    if (!queryParam["SpecialTypeId"].IsEmpty())
                    {
                        string specialTypeId = queryParam["SpecialTypeId"].ToString();
                        dp.Add("SpecialTypeId", specialTypeId);
                        strSql.Append(" and t.SpecialTypeId =@SpecialTypeId ");
                    }
                }

                // A null pagination returns every match unpaged; any other value hands paging to
                // the repository.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<SpecialDetailsEntity>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<SpecialDetailsEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取专题详细列表（可分页）
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<SpecialDetailsEntity> GetWcfList(Pagination pagination, string queryJson)
        {
            // Filters on SpecialDetailId, EnabledMark, SpecialTypeId and SpecialTypeIds, which is
            // the GetWcfPageList set plus EnabledMark.
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_SpecialDetails t with(nolock) where 1=1  ");
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 专题详细ID
                    if (queryParam["SpecialDetailId"].IsNotEmpty())
                    {
                        dp.Add("SpecialDetailId", queryParam["SpecialDetailId"].ToString());
                        strSql.Append(" and t.SpecialDetailId =@SpecialDetailId ");
                    }
                    // 0草稿，1已发布
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString());
                        strSql.Append(" and t.EnabledMark =@EnabledMark ");
                    }
                    if (queryParam["SpecialTypeId"].IsNotEmpty())
                    {
                        string specialTypeId = queryParam["SpecialTypeId"].ToString();
                        dp.Add("SpecialTypeId", specialTypeId);
                        strSql.Append(" and t.SpecialTypeId =@SpecialTypeId ");
                    }
                    if (queryParam["SpecialTypeIds"].IsNotEmpty())
                    {
                        var codes = queryParam["SpecialTypeIds"].ToString().Split(',').ToList();
                        dp.Add("SpecialTypeIds", codes);
                        strSql.Append(" and t.SpecialTypeId in @SpecialTypeIds ");
                    }
                }

                // Pages only when pagination is supplied; the BLL passes null by default, which
                // gives the full list.
                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<SpecialDetailsEntity>(strSql.ToString(), dp, pagination);
                }
                return this.BaseRepository("WSDBRead").FindList<SpecialDetailsEntity>(strSql.ToString(), dp);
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
        /// 按查询条件获取专题详细实体
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public SpecialDetailsEntity GetEntityByQuery(string queryJson)
        {
            // Runs the filtered list query and keeps its first row, or null when nothing matches.
            // With no ORDER BY, the database decides which row comes first when several match, and
            // with no filters at all that can be any row of the table.
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_SpecialDetails t with(nolock) where 1=1  ");
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 专题详细ID
                    if (queryParam["SpecialDetailId"].IsNotEmpty())
                    {
                        dp.Add("SpecialDetailId", queryParam["SpecialDetailId"].ToString());
                        strSql.Append(" and t.SpecialDetailId =@SpecialDetailId ");
                    }
                    if (queryParam["SpecialTypeId"].IsNotEmpty())
                    {
                        string specialTypeId = queryParam["SpecialTypeId"].ToString();
                        dp.Add("SpecialTypeId", specialTypeId);
                        strSql.Append(" and t.SpecialTypeId =@SpecialTypeId ");
                    }
                    if (queryParam["SpecialTypeIds"].IsNotEmpty())
                    {
                        var codes = queryParam["SpecialTypeIds"].ToString().Split(',').ToList();
                        dp.Add("SpecialTypeIds", codes);
                        strSql.Append(" and t.SpecialTypeId in @SpecialTypeIds ");
                    }
                }
                return this.BaseRepository("WSDBRead").FindList<SpecialDetailsEntity>(strSql.ToString(), dp).FirstOrDefault();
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
        /// 删除专题详细
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // A comma in keyValue selects the batch path, so a,b deletes both rows in one
                // statement inside a transaction, while a single key is deleted through the entity
                // expression without one. A null keyValue throws here and reaches the outer catch.
                if (keyValue.Contains(','))
                {
                    // A new RepositoryFactory supplies the repository, and the object BeginTrans
                    // returns is the one the delete, Commit and Rollback all go through.
                    IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
                    try
                    {
                        //删除主表
                        List<string> codes = keyValue.Split(',').ToList();
                        // delete t from lets the DELETE name the aliased table; Dapper expands
                        // SpecialDetailIds into one parameter per key, empty pieces such as the
                        // one after a trailing comma included.
                        db.ExecuteBySql(" delete t from Store_SpecialDetails t where 1=1 and t.SpecialDetailId in @SpecialDetailIds ", new { SpecialDetailIds = codes });
                        db.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rolling back before rethrowing means a failed statement removes none of
                        // the listed rows; the outer catch then wraps the error unless it is
                        // already an ExceptionEx.
                        db.Rollback();
                        throw ex;
                    }
                }
                else
                {
                    // Single key: deletes the row whose SpecialDetailId equals keyValue.
                    this.BaseRepository("WSDataLink").Delete<SpecialDetailsEntity>(t => t.SpecialDetailId == keyValue);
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
        /// 保存专题详细表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">专题详细实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, SpecialDetailsEntity entity)
        {
            try
            {
                // A non-empty keyValue selects update after entity.Modify(keyValue); an empty or
                // null one selects insert after entity.Create(). No field defaults are filled in
                // by this method itself.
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

        /// <summary>
        /// 批量保存专题详细表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">专题详细实体</param> 
        /// <returns></returns>
        public void SaveBatch(string keyValue, List<SpecialDetailsEntity> insertDetails = null, List<SpecialDetailsEntity> updateDetails = null, List<SpecialDetailsEntity> deleteDetails = null)
        {
            try
            {
                // Nothing is written when keyValue is null or empty, whatever the lists hold;
                // otherwise inserts, then updates, then deletes run in that order, and any list
                // that IsNotEmptyList rejects is skipped.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    //新增明细
                    if (insertDetails.IsNotEmptyList())
                    {
                        // Each list goes to the repository in one call, and each call gets its
                        // repository from BaseRepository again; this method opens no transaction
                        // of its own around the three calls.
                        this.BaseRepository("WSDataLink").Insert(insertDetails);
                    }
                    //修改明细
                    if (updateDetails.IsNotEmptyList())
                    {
                        this.BaseRepository("WSDataLink").Update(updateDetails);
                    }
                    //删除明细
                    if (deleteDetails.IsNotEmptyList())
                    {
                        this.BaseRepository("WSDataLink").Delete(deleteDetails);
                    }
                }
            }
            catch (Exception ex)
            {
                // Same pass-through pattern as the other methods: an ExceptionEx keeps its stack
                // via throw;, and other exceptions are wrapped by ThrowServiceException.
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
