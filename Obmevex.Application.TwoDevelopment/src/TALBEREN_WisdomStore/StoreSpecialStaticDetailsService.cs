/*
 * Builds SQL text for the Store_SpecialStaticDetails table and runs it through repositories that
 * RepositoryFactory returns by connection name. The three list methods share the column list in
 * fieldSql and follow the same pattern: a base SELECT with WHERE 1=1, optional filters read from a
 * JSON query string, and execution on the WSDBRead connection. GetWcfList and GetPageList also
 * page the result when a Pagination is supplied. Single-row reads, deletes and saves use the
 * WSDataLink connection and the repository's typed methods instead of SQL text. Every method
 * rethrows an ExceptionEx as is and passes any other exception to
 * ExceptionEx.ThrowServiceException.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System.Collections.Generic;
using System.Text;
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：页面特殊静态内容存储表
    /// </summary>
    public class StoreSpecialStaticDetailsService : RepositoryFactory
    {
        #region 获取数据
        /// <summary>
        /// This is the column list shared by the three list queries; a column must be added here
        /// before those queries select it.
        /// </summary>
        private string fieldSql;
        public StoreSpecialStaticDetailsService()
        {
            // The list is set once per instance in the constructor and inserted between SELECT and
            // FROM; its alias t matches the one in the FROM clause each list query appends.
            fieldSql=@"
                t.SpecialStaticDetailId,
                t.SpecialStaticMainId,
                t.PointXPx,
                t.PointYPx,
                t.WidePx,
                t.HighPx,
                t.StackMark,
                t.StackCategoryId,
                t.StackUrl,
                t.DataMark,
                t.DataName,
                t.DataCategoryId,
                t.DataId,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate
            ";
        }

        /// <summary>
        /// 获取页面数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialStaticDetailsEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // with(nolock) is a SQL Server table hint that reads without taking shared locks,
                // so rows from uncommitted writes can appear. The 1=1 lets each optional filter
                // below begin with " and".
                strSql.Append(" FROM Store_SpecialStaticDetails t  with(nolock) where 1=1 ");
                // An empty queryJson returns every row in the table, including disabled and
                // deleted ones, because this query has no mark filters at all.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 特殊静态区详情表ID
                    if (queryParam["SpecialStaticDetailId"].IsNotEmpty())
                    {
                        // Single quotes are doubled so the value stays inside the quoted literal;
                        // for example, an id O'x is written as 'O''x'.
                        strSql.Append(" and t.SpecialStaticDetailId ='" + queryParam["SpecialStaticDetailId"].ToString().Replace("'", "''") + "' ");
                    }
                    // 特殊静态区详情表ID
                    if (queryParam["SpecialStaticDetailIds"].IsNotEmpty())
                    {
                        // The ids are split on commas without trimming, so "a,b" gives a and b,
                        // while "a, b" gives a and " b" with its leading space kept. Each piece
                        // has its quotes doubled before the list is passed to Str.GetWhereIds, and
                        // its output is placed inside IN (...).
                        List<string> queryParamList = queryParam["SpecialStaticDetailIds"].ToString().Split(',').Select(id => id.Replace("'", "''")).ToList();
                        strSql.Append(" and t.SpecialStaticDetailId in (" + Str.GetWhereIds(queryParamList) + ") ");
                    }
                    // 特殊静态区ID
                    if (queryParam["SpecialStaticMainId"].IsNotEmpty())
                    {
                        string SpecialStaticMainId = queryParam["SpecialStaticMainId"].ToString().Replace("'", "''");
                        strSql.Append(" and t.SpecialStaticMainId ='" + SpecialStaticMainId + "' ");
                    }
                }
                // The query runs on the read-side connection and returns the full, unpaged list.
                return this.BaseRepository("WSDBRead").FindList<SpecialStaticDetailsEntity>(strSql.ToString());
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
        /// 获取WCF页面数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialStaticDetailsEntity> GetWcfList(string queryJson,Pagination pagination=null)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Unlike GetList and GetPageList, this base clause already limits results to
                // enabled, undeleted rows. An EnabledMark filter below therefore adds a second
                // condition on the same column: a value of 1 changes nothing, and any other value
                // matches no row.
                strSql.Append(" FROM Store_SpecialStaticDetails t with(nolock) where 1=1 AND t.EnabledMark=1 AND t.DeleteMark=0 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 特殊静态区详情表ID
                    if (queryParam["SpecialStaticDetailId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.SpecialStaticDetailId ='" + queryParam["SpecialStaticDetailId"].ToString().Replace("'", "''") + "' ");
                    }
                    // 启用标识
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        // int.Parse throws FormatException on a value that is not an integer, such
                        // as "yes"; because that is not an ExceptionEx, the catch passes it to
                        // ThrowServiceException. Parsing also keeps this unquoted value numeric in
                        // the SQL.
                        strSql.Append(" and t.EnabledMark =" + int.Parse(queryParam["EnabledMark"].ToString()) + " ");
                    }
                    // 特殊静态区详情表ID
                    if (queryParam["SpecialStaticDetailIds"].IsNotEmpty())
                    {
                        List<string> queryParamList = queryParam["SpecialStaticDetailIds"].ToString().Split(',').Select(id => id.Replace("'", "''")).ToList();
                        strSql.Append(" and t.SpecialStaticDetailId in (" + Str.GetWhereIds(queryParamList) + ") ");
                    }
                    // 特殊静态区ID
                    if (queryParam["SpecialStaticMainId"].IsNotEmpty())
                    {
                        string SpecialStaticMainId = queryParam["SpecialStaticMainId"].ToString().Replace("'", "''");
                        strSql.Append(" and t.SpecialStaticMainId ='" + SpecialStaticMainId + "' ");
                    }

                }
                // With a null pagination all matching rows are returned; otherwise the repository
                // overload that takes the Pagination is used.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<SpecialStaticDetailsEntity>(strSql.ToString());
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<SpecialStaticDetailsEntity>(strSql.ToString(), pagination);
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
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<SpecialStaticDetailsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // This query has no enabled or deleted filter, so disabled and deleted rows are
                // listed unless the query JSON sets EnabledMark.
                strSql.Append(" FROM Store_SpecialStaticDetails t  with(nolock) where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 特殊静态区详情表ID
                    if (queryParam["SpecialStaticDetailId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.SpecialStaticDetailId ='" + queryParam["SpecialStaticDetailId"].ToString().Replace("'", "''") + "' ");
                    }
                    // 启用标识
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        // As in GetWcfList, a value that is not an integer makes int.Parse throw,
                        // and the catch converts it through ThrowServiceException.
                        strSql.Append(" and t.EnabledMark =" + int.Parse(queryParam["EnabledMark"].ToString()) + " ");
                    }
                    // 特殊静态区详情表ID
                    if (queryParam["SpecialStaticDetailIds"].IsNotEmpty())
                    {
                        List<string> queryParamList = queryParam["SpecialStaticDetailIds"].ToString().Split(',').Select(id => id.Replace("'", "''")).ToList();
                        strSql.Append(" and t.SpecialStaticDetailId in (" + Str.GetWhereIds(queryParamList) + ") ");
                    }
                    // 特殊静态区ID
                    if (queryParam["SpecialStaticMainId"].IsNotEmpty())
                    {
                        string SpecialStaticMainId = queryParam["SpecialStaticMainId"].ToString().Replace("'", "''");
                        strSql.Append(" and t.SpecialStaticMainId ='" + SpecialStaticMainId + "' ");
                    }

                }
                // GetPageList accepts a null pagination and then returns the same unpaged list
                // that GetList would give for this filter.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<SpecialStaticDetailsEntity>(strSql.ToString());
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<SpecialStaticDetailsEntity>(strSql.ToString(), pagination);
                }
                
            }
            catch (Exception ex)
            {
                if(ex is ExceptionEx)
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
        /// 读取页面实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public SpecialStaticDetailsEntity GetEntity(string keyValue)
        {
            try
            {
                // The row is looked up by primary key on WSDataLink, the same connection the
                // writes below use, while the list methods read from WSDBRead.
                return this.BaseRepository("WSDataLink").FindEntity<SpecialStaticDetailsEntity>(keyValue);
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
        /// 删除页面
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The row is removed through the repository's Delete by predicate on
                // SpecialStaticDetailId; DeleteMark is not set on this path.
                this.BaseRepository("WSDataLink").Delete<SpecialStaticDetailsEntity>(t=>t.SpecialStaticDetailId==keyValue);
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
        /// 保存页面
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, SpecialStaticDetailsEntity entity)
        {
            try
            {
                // A non-empty keyValue selects an update: the entity's Modify runs with that key
                // before Update sends the entity.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<SpecialStaticDetailsEntity>(entity);
                }
                else
                {
                    // A null or empty keyValue selects an insert; Create runs before Insert, so
                    // whatever it sets on the entity is part of the new row.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<SpecialStaticDetailsEntity>(entity);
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
