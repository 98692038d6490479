/*
 * Data access for Store_SpecialStyleMain, built on RepositoryFactory.BaseRepository and Dapper
 * parameters. Every read appends one shared column list to a SELECT. GetWcfList and
 * GetEntityByQuery parse a JSON query and add one AND condition with a bound parameter for each
 * filter present. AddIdParameters turns a comma-separated id list into an IN list of separate
 * parameters. Reads go to "WSDBRead" except GetEntity, which uses "WSDataLink" like delete and
 * save; any non-ExceptionEx error is wrapped by ExceptionEx.ThrowServiceException.
 */
using Dapper;
using TALBEREN.Application.ToolEntity;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreSpecialStyleMainService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by every SELECT in this class. It refers to the table through the
        /// alias t, and a column added to SpecialStyleMainEntity needs a matching line here before
        /// any query reads it.
        /// </summary>
        string fieldSql;

        private static string AddIdParameters(DynamicParameters dp, string name, List<string> ids)
        {
            var names = new List<string>();
            // The index suffix keeps the names unique within one query, and none of them equals
            // the single-id parameter @StyleMainId.
            for (int i = 0; i < ids.Count; i++)
            {
                names.Add("@" + name + i);
                // Dapper accepts the name without the @ prefix. Each id is bound as a string
                // exactly as it was split, including an empty piece produced by consecutive
                // commas.
                dp.Add(name + i, ids[i], DbType.String);
            }
            // An empty list would give an empty string, but both callers pass the result of Split,
            // which always has at least one element.
            return string.Join(",", names);
        }

        public StoreSpecialStyleMainService()
        {
            fieldSql = @"
                t.StyleMainId,
                t.StyleName,
                t.NickName,
                t.CoverPicture,
                t.DoorwayStyleCode,
                t.DoorwayStyleName,
                t.InternalStyleCode,
                t.InternalStyleName,
                t.BackgroundImage,
                t.ForegroundColor,
                t.BackgroundColor,
                t.FontSize,
                t.FontColor,
                t.BannerMark,
                t.DoorwayDataMark,
                t.DoorwayDataNums,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialStyleMainEntity> GetList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_SpecialStyleMain t ");

                // Returns every row, unfiltered and unordered, from the read repository.
                return this.BaseRepository("WSDBRead").FindList<SpecialStyleMainEntity>(strSql.ToString());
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
        /// 获取门店管理特殊样式主表分页列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<SpecialStyleMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_SpecialStyleMain t ");

                // Same SQL as GetList; the repository applies the paging from pagination.
                return this.BaseRepository("WSDBRead").FindList<SpecialStyleMainEntity>(strSql.ToString(), pagination);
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
        /// 获取实体根据主键值
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public SpecialStyleMainEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<SpecialStyleMainEntity>(keyValue);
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
        /// 获取wcf数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResSpecialStyleMainModel> GetWcfList(string queryJson, Pagination pagination)
        {
            try
            {
                var strSql = new StringBuilder();
                // Starts empty. Each filter below adds its own parameter, so the SQL only
                // references parameters that were actually added.
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // with(nolock) is a SQL Server table hint that reads without taking shared locks.
                // The clause where 1=1 lets every filter begin with " and " whether or not another
                // filter came before it.
                strSql.Append(" FROM Store_SpecialStyleMain t with(nolock) where 1=1  ");
                // A null or empty queryJson skips all filters, so every row is returned.
                if (!string.IsNullOrEmpty(queryJson))
                {
                    // The JSON is parsed once; each key below adds its filter only when IsNotEmpty
                    // passes for its token.
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["StyleMainId"].IsNotEmpty())
                    {
                        // Filters combine with AND, so a row must satisfy both StyleMainId and
                        // StyleMainIds when both are given.
                        strSql.Append(" and t.StyleMainId = @StyleMainId ");
                        dp.Add("StyleMainId", queryParam["StyleMainId"].ToString(), DbType.String);
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                        // The value is bound as a string taken from the token's text; for example,
                        // 1 in the JSON binds "1".
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString(), DbType.String);
                    }
                    if (queryParam["StyleMainIds"].IsNotEmpty())
                    {
                        // Example: "id1,id2" splits into two ids and appends " and t.StyleMainId
                        // in (@StyleMainIds0,@StyleMainIds1) ".
                        List<string> styleMainIdList = queryParam["StyleMainIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.StyleMainId in (" + AddIdParameters(dp, "StyleMainIds", styleMainIdList) + ") ");
                    }
                }
                // With a Pagination object the repository returns one page; with null, the BLL's
                // default, all matching rows are returned.
                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResSpecialStyleMainModel>(strSql.ToString(), dp, pagination);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ResSpecialStyleMainModel>(strSql.ToString(), dp);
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

        public TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResSpecialStyleMainModel GetEntityByQuery(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_SpecialStyleMain t with(nolock) where 1=1  ");
                if (!string.IsNullOrEmpty(queryJson))
                {
                    // Only StyleMainId and StyleMainIds are honoured here. This method has no
                    // EnabledMark filter, so a disabled row can be returned.
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["StyleMainId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.StyleMainId = @StyleMainId ");
                        dp.Add("StyleMainId", queryParam["StyleMainId"].ToString(), DbType.String);
                    }
                    if (queryParam["StyleMainIds"].IsNotEmpty())
                    {
                        List<string> styleMainIdList = queryParam["StyleMainIds"].ToString().Split(',').ToList();
                        strSql.Append(" and t.StyleMainId in (" + AddIdParameters(dp, "StyleMainIds", styleMainIdList) + ") ");
                    }
                }
                // FirstOrDefault gives null when nothing matches. The SQL has no ORDER BY, so when
                // several rows match, which comes first is up to the database.
                return this.BaseRepository("WSDBRead").FindList<ResSpecialStyleMainModel>(strSql.ToString(), dp).FirstOrDefault();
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
        /// Lists enabled styles as CustomActivityStyleModel rows, optionally narrowed to one
        /// StyleCategoryId.
        /// </summary>
        public IEnumerable<CustomActivityStyleModel> GetStyleList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // EnabledMark = 1 is fixed in the SQL, so disabled styles never appear whatever
                // queryJson holds. Unlike the WCF queries, this one carries no nolock hint.
                strSql.Append(" FROM Store_SpecialStyleMain t where 1 = 1 and EnabledMark = 1");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["StyleCategoryId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.StyleCategoryId = @StyleCategoryId ");
                        dp.Add("StyleCategoryId", queryParam["StyleCategoryId"].ToString(), DbType.String);
                    }
                }
                

                return this.BaseRepository("WSDBRead").FindList<CustomActivityStyleModel>(strSql.ToString(), dp);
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
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes rows whose StyleMainId equals keyValue through the repository.
                // DeleteMark is not used for this.
                this.BaseRepository("WSDataLink").Delete<SpecialStyleMainEntity>(t => t.StyleMainId == keyValue);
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
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, SpecialStyleMainEntity entity)
        {
            try
            {
                // A non-empty keyValue updates and a null or empty one inserts. Unlike the
                // activity content service, no extra field is filled before writing.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify runs first so the key and modification stamps are on the entity
                    // before Update writes it.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create must come before Insert because it assigns the GUID primary key.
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
