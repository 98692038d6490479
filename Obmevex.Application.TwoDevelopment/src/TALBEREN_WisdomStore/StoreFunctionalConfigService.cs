/*
 * Builds SQL for Store_FunctionalConfig and runs it through repositories that the
 * RepositoryFactory base hands out by connection name. List and paged queries use "WSDBRead",
 * while key lookups and writes use "WSDataLink". Filters arrive as a JSON string parsed to a
 * JObject, and each key that is present appends one AND clause and binds its values as Dapper
 * parameters rather than pasting them into the SQL text. Two methods project rows into the
 * FunctionalModule shape by aliasing columns, and the others map to FunctionalConfigEntity. Each
 * method rethrows ExceptionEx as is and wraps other exceptions with ThrowServiceException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.DataBase.Sqlsugar;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreFunctionalConfigService : RepositoryFactory
    {
        /// <summary>
        /// Shared select list used by GetList and GetPageList; the column names match
        /// FunctionalConfigEntity's property names, so result rows map onto it.
        /// </summary>
        private string fieldSql;
        public StoreFunctionalConfigService()
        {
            fieldSql = $@"
                t.FunctionalConfigId
                ,t.ModuleConfigId
                ,t.EntryCode
                ,t.FuncCode
                ,t.FuncName
                ,t.AppProjectId
                ,t.FunctionalMode
                ,t.FunctionalValue
                ,t.PictureUrl
                ,t.PlusMark
                ,t.SystemMark
                ,t.EnableMark
                ,t.SortCode
                ,t.CreateDate
                ,t.CreateUserId
                ,t.CreateUserName
                ,t.ModifyDate
                ,FLEXWIDTH
            ";
        }
        /// <summary>
        /// 所有数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<FunctionalConfigEntity> GetList(string queryJson)
        {
            try
            {
                // Builds the query without any WHERE clause, and queryJson is never read, so every
                // row is returned unfiltered and unpaged.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_FunctionalConfig t ");
              
                return this.BaseRepository("WSDBRead").FindList<FunctionalConfigEntity>(strSql.ToString());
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
        /// 获取
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<FunctionalConfigEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                string queryWhere = "";
                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (!queryParam["keyword"].IsEmpty())
                    {
                        string keyword = queryParam["keyword"].ToString();
                        // The value is wrapped in % on both sides, so keyword "abc" becomes
                        // "%abc%" and matches any entry code, function code or function name that
                        // contains abc.
                        dp.Add("keyword", "%" + keyword + "%", DbType.String);
                        queryWhere += " and (t.EntryCode like @keyword or t.FuncCode like @keyword or t.FuncName like @keyword) ";
                    }
                    if (!queryParam["ModuleConfigId"].IsEmpty())
                    {
                        dp.Add("ModuleConfigId", queryParam["ModuleConfigId"].ToString(), DbType.String);
                        // Exact match on the owning module; when a keyword is also given, both
                        // clauses must hold because each is joined with AND.
                        queryWhere += " and t.ModuleConfigId = @ModuleConfigId ";
                    }
                }
                

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                // Adds the parent module's name and code, which fill the NotMapped ModuleName and
                // ModuleCode properties.
                strSql.Append(fieldSql + ",a.ModuleName as ModuleName,a.ModuleCode as ModuleCode");
                // The left join keeps function rows whose module is not found, with ModuleName and
                // ModuleCode null; "where 1=1" lets every optional clause start with " and "
                // whether or not another clause came before it.
                strSql.Append(" FROM Store_FunctionalConfig t left join Store_ModuleConfig a on(t.ModuleConfigId=a.ModuleConfigId) where 1=1 " + queryWhere);
              
                // The repository applies the pagination; this method adds no ORDER BY of its own.
                return this.BaseRepository("WSDBRead").FindList<FunctionalConfigEntity>(strSql.ToString(), dp, pagination);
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
        /// 实体Bean
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public FunctionalConfigEntity GetEntity(string keyValue)
        {
            try
            {
                // The key lookup goes through the WSDataLink connection rather than the WSDBRead
                // connection that the list queries use.
                return this.BaseRepository("WSDataLink").FindEntity<FunctionalConfigEntity>(keyValue);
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
        /// 删除数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes rows whose FunctionalConfigId equals keyValue; rows in other tables that
                // refer to this one are not touched here.
                this.BaseRepository("WSDataLink").Delete<FunctionalConfigEntity>(t => t.FunctionalConfigId == keyValue);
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
        /// 保存表单（编辑修改保存）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体Bean</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, FunctionalConfigEntity entity)
        {
            try
            {
                // The key decides the branch: a non-empty key updates the existing row, and a null
                // or empty key inserts with a new GUID from Create.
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
        /// 保存表单list
        /// </summary>
        /// <param name="entitys"></param>
        /// <returns></returns>
        public void SaveEntityList( List<FunctionalConfigEntity> entitys)
        {
            try
            {
                // Inserts the list as supplied without calling Create on any item, so keys and
                // audit fields are whatever the caller set.
                this.BaseRepository("WSDataLink").Insert(entitys);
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
        /// 获取品牌商场所有模块
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<FunctionalModule> GetWcfList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The aliases rename columns to FunctionalModule's properties: EntryCode becomes
                // FunctionalCode, FuncCode becomes ModuleCode and FuncName becomes ModuleName.
                // NOLOCK lets SQL Server read without taking shared locks, so rows from
                // uncommitted writes can appear.
                strSql.Append(@"  SELECT  t.FunctionalConfigId
                    ,t.ModuleConfigId
                    ,t.EntryCode FunctionalCode
                    ,t.FuncCode ModuleCode
                    ,t.FuncName ModuleName
                    ,t.AppProjectId
                    ,t.FunctionalMode
                    ,t.FunctionalValue
                    ,t.PictureUrl
                    ,t.PlusMark
                    ,t.SystemMark
                    ,t.EnableMark
                    ,t.SortCode FROM Store_FunctionalConfig t(NOLOCK)  WHERE 1=1  ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // EnableMark is bound as a string parameter, so a JSON value such as 1 is sent
                    // as "1" and converted by the database when compared.
                    if (!(queryParam["EnableMark"].ToString()).IsEmpty())
                    {
                        dp.Add("EnableMark", queryParam["EnableMark"].ToString(), DbType.String);
                        strSql.Append(" AND t.EnableMark=@EnableMark ");
                    }
                    if ((queryParam["ParentId"].ToString()).IsNotEmpty())
                    {
                        dp.Add("ParentId", queryParam["ParentId"].ToString(), DbType.String);
                        // Filters on the owning module's ParentId through EXISTS, which keeps
                        // function rows whose module sits under that parent without adding module
                        // columns to the result.
                        strSql.Append(" AND EXISTS (SELECT * FROM Store_ModuleConfig a WHERE t.ModuleConfigId=a.ModuleConfigId AND a.ParentId=@ParentId ) ");
                    }
                    if ((queryParam["ParentIds"].ToString()).IsNotEmpty())
                    {
                        // Each comma-separated id gets its own numbered parameter: "p1,p2" yields
                        // @ParentIds0 and @ParentIds1 and the clause ParentId in
                        // (@ParentIds0,@ParentIds1). Split keeps empty pieces, so "p1,,p2" binds
                        // three values, one of them an empty string.
                        List<string> list = ((string)queryParam["ParentIds"].ToString()).Split(',').ToList();
                        List<string> parentNames = new List<string>();
                        for (int index = 0; index < list.Count; index++)
                        {
                            parentNames.Add("@ParentIds" + index);
                            dp.Add("ParentIds" + index, list[index], DbType.String);
                        }
                        // This applies in addition to any ParentId clause, so supplying both keys
                        // requires a match on each.
                        strSql.Append($" AND EXISTS (SELECT * FROM Store_ModuleConfig a(nolock) WHERE t.ModuleConfigId=a.ModuleConfigId AND a.ParentId in ({string.Join(",", parentNames)}) ) ");
                    }
                    if ((queryParam["ModuleConfigId"].ToString()).IsNotEmpty())
                    {
                        dp.Add("ModuleConfigId", queryParam["ModuleConfigId"].ToString(), DbType.String);
                        strSql.Append(" AND t.ModuleConfigId=@ModuleConfigId ");
                    }
                }


                // No pagination is applied, so every matching row is returned.
                return this.BaseRepository("WSDBRead").FindList<FunctionalModule>(strSql.ToString(), dp);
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
        /// 根据模块
        /// </summary>
        /// <param name="moduleIdList"></param>
        /// <returns></returns>
        public IEnumerable<FunctionalModule> GetFunctionByModuleId(List<string> moduleIdList)
        {
            try
            {
                IEnumerable<FunctionalModule> result = null;
                // When the list is empty, no query runs and null is returned, which also avoids
                // building an empty IN () list.
                if (moduleIdList.Count > 0)
                {
                    var dp = new DynamicParameters(new { });
                    List<string> whereNames = new List<string>();
                    for (int index = 0; index < moduleIdList.Count; index++)
                    {
                        whereNames.Add("@ModuleConfigId" + index);
                        // One parameter per id, as in GetWcfList; three ids give ModuleConfigId in
                        // (@ModuleConfigId0,@ModuleConfigId1,@ModuleConfigId2).
                        dp.Add("ModuleConfigId" + index, moduleIdList[index], DbType.String);
                    }
                    string whereid = string.Join(",", whereNames);
                    // Only enabled rows (EnableMark = 1) are returned, and EnableMark is aliased
                    // to EnabledMark. Here EntryCode is aliased to ModuleCode and FuncCode to
                    // FunctionalCode, the reverse of GetWcfList, so the same FunctionalModule
                    // property holds a different column depending on which method filled it.
                    string sql =$@"select FunctionalConfigId,ModuleConfigId,EntryCode 'ModuleCode',FuncCode 'FunctionalCode', FuncName 'ModuleName',
                                    PictureUrl,FunctionalValue,FunctionalMode,SortCode,AppProjectId,PlusMark, EnableMark 'EnabledMark',FlexWidth
                                    from Store_FunctionalConfig (NOLOCK) where ModuleConfigId in ({whereid}) and EnableMark = 1";
                    result = this.BaseRepository("WSDBRead").FindList<FunctionalModule>(sql, dp);
                }
                return result;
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
