/*
 * Builds and runs SQL for Store_ModuleConfig, whose rows form a tree linked by ParentId.
 * Repositories come from RepositoryFactory by connection name: "WSDBRead" for list queries, and
 * "WSDataLink" for key lookups, writes and the first query of GetModuleListByCode. Optional
 * filters come as a JSON string parsed to a JObject, and each key that is present appends an AND
 * clause after "where 1=1" and binds its value as a Dapper parameter. Deleting a module also
 * clears its child modules and its functional config rows. ExceptionEx passes through, and other
 * errors are wrapped with ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreModuleConfigService : RepositoryFactory
    {
        /// <summary>
        /// Select list shared by GetList and the non-submodule branch of GetPageList; the submodule
        /// branch writes its own list because it also needs the joined ParentName.
        /// </summary>
        private string fieldSql;
        public StoreModuleConfigService()
        {
            fieldSql = $@"
                t.ModuleConfigId
                ,t.ParentId
                ,t.ModuleCode
                ,t.ModuleName
                ,t.ModuleSubTitle
                ,t.ModuleType
                ,t.ModuleMsg
                ,t.FunctionalMode
                ,t.BackgroundImage
                ,t.TipsType
                ,t.TipsValue
                ,t.EnableMark
                ,t.SortCode
                ,t.CreateDate
                ,t.CreateUserId
                ,t.CreateUserName
            ";
        }

        /// <summary>
        /// 所有数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ModuleConfigEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // "where 1 = 1" lets both optional filters append " and ..." without tracking
                // whether a clause came first.
                strSql.Append(" FROM Store_ModuleConfig t where 1 = 1 ");

                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // Each filter applies only when its token is not empty, and the filters are
                    // joined with AND, so {'ParentId':'x','EnableMark':1} returns the enabled
                    // children of x.
                    if (!queryParam["ParentId"].IsEmpty())
                    {
                        dp.Add("ParentId", queryParam["ParentId"].ToString(), DbType.String);
                        strSql.Append(" and t.ParentId=@ParentId");
                    }
                    if (!queryParam["EnableMark"].IsEmpty())
                    {
                        dp.Add("EnableMark", queryParam["EnableMark"].ToString(), DbType.String);
                        strSql.Append(" and t.EnableMark=@EnableMark");
                    }
                }
                return this.BaseRepository("WSDBRead").FindList<ModuleConfigEntity>(strSql.ToString(), dp);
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
        public IEnumerable<dynamic> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                string queryWhere = "";
                // Defaults to the plain single-table query unless the JSON asks for submodules.
                bool isSubmodule = false;
                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (!queryParam["keyword"].IsEmpty())
                    {
                        string keyword = queryParam["keyword"].ToString();
                        dp.Add("keyword", "%" + keyword + "%", DbType.String);
                        queryWhere += " and (t.ModuleName like @keyword or t.ModuleSubTitle like @keyword) ";
                    }
                    if (!queryParam["ParentId"].IsEmpty())
                    {
                        dp.Add("ParentId", queryParam["ParentId"].ToString(), DbType.String);
                        queryWhere += " and t.ParentId=@ParentId";
                    }
                    if (!queryParam["isSubmodule"].IsEmpty())
                    {
                        // ToBool converts the token, and only a true result switches to the
                        // self-join query.
                        isSubmodule = queryParam["isSubmodule"].ToBool();
                    }
                }

                StringBuilder strSql = new StringBuilder();
                
                // Both branches share queryWhere and its parameters, and both alias the module
                // table as t, so the t.-prefixed filters work in either branch.
                if (!isSubmodule)
                {
                    strSql.Append("SELECT ");
                    strSql.Append(fieldSql);
                    strSql.Append(" FROM Store_ModuleConfig t where 1=1 " + queryWhere);
                }
                else
                {
                    // Self-joins to look up each module's parent name as ParentName; the left join
                    // keeps modules whose parent row is not found, with ParentName null.
                    strSql.Append($@"select DISTINCT
t.ModuleConfigId, t.ParentId, a.ModuleName 'ParentName', t.ModuleCode, t.ModuleName, t.ModuleSubTitle, t.ModuleType,
t.ModuleMsg, t.FunctionalMode, t.BackgroundImage, t.TipsType, t.TipsValue, t.EnableMark,
t.SortCode, t.CreateDate, t.CreateUserId, t.CreateUserName
from Store_ModuleConfig t LEFT JOIN Store_ModuleConfig a ON t.ParentId = a.ModuleConfigId where 1=1 " + queryWhere);
                }
                // Mapped to dynamic so that either column set can be returned; the repository
                // applies the pagination.
                return this.BaseRepository("WSDBRead").FindList<dynamic>(strSql.ToString(), dp, pagination);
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
        public ModuleConfigEntity GetEntity(string keyValue)
        {
            try
            {
                // Uses the same WSDataLink connection as the writes.
                return this.BaseRepository("WSDataLink").FindEntity<ModuleConfigEntity>(keyValue);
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
                // Removes the module and its direct children in one delete; grandchildren are not
                // matched because only ParentId == keyValue is tested.
                this.BaseRepository("WSDataLink").Delete<ModuleConfigEntity>(t => t.ModuleConfigId == keyValue || t.ParentId == keyValue);
                // Then removes the function config rows that point at the deleted module; the
                // children deleted above keep any function rows of their own.
                this.BaseRepository("WSDataLink").Delete<FunctionalConfigEntity>(t => t.ModuleConfigId == keyValue);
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
        public void SaveEntity(string keyValue, ModuleConfigEntity entity)
        {
            try
            {
                // Same branch rule as the functional config service: a key means an update after
                // Modify, and no key means an insert after Create.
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
        public void SaveEntityList(List<ModuleConfigEntity> entitys)
        {
            try
            {
                // Items are inserted as given, with no Create call.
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
        public IEnumerable<ModuleModelData> GetWcfList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The aliases map name, subtitle and message to ModuleModelData's ModuleModelName,
                // ModuleModelSubTitle and ModuleModelMsg. NOLOCK reads without shared locks, so
                // uncommitted rows can appear.
                strSql.Append(@"  SELECT  t.ModuleConfigId
                        ,t.ParentId
                        ,t.ModuleCode
                        ,t.ModuleName ModuleModelName
                        ,t.ModuleSubTitle ModuleModelSubTitle
                        ,t.ModuleType
                        ,t.ModuleMsg ModuleModelMsg
                        ,t.FunctionalMode
                        ,t.BackgroundImage
                        ,t.TipsType
                        ,t.TipsValue
                        ,t.EnableMark
                        ,t.SortCode  FROM Store_ModuleConfig t(NOLOCK) WHERE 1=1  ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // Like GetList, each token is tested before ToString is called, so a key
                    // missing from the JSON simply skips its filter.
                    if (!queryParam["EnableMark"].IsEmpty())
                    {
                        dp.Add("EnableMark", queryParam["EnableMark"].ToString(), DbType.String);
                        strSql.Append(" AND t.EnableMark=@EnableMark ");
                    }
                    if (!queryParam["ParentId"].IsEmpty())
                    {
                        dp.Add("ParentId", queryParam["ParentId"].ToString(), DbType.String);
                        strSql.Append(" AND t.ParentId=@ParentId ");
                    }
                    if (!queryParam["ParentIds"].IsEmpty())
                    {
                        // "a,b" binds @ParentIds0 = "a" and @ParentIds1 = "b" and appends
                        // t.ParentId in (@ParentIds0,@ParentIds1); empty pieces such as those from
                        // ",," are bound as empty strings.
                        List<string> list = ((string)queryParam["ParentIds"].ToString()).Split(',').ToList();
                        List<string> parentNames = new List<string>();
                        for (int index = 0; index < list.Count; index++)
                        {
                            parentNames.Add("@ParentIds" + index);
                            dp.Add("ParentIds" + index, list[index], DbType.String);
                        }
                        // Joined with AND to any single ParentId clause above, so both must match
                        // when both keys are given.
                        strSql.Append($" AND t.ParentId in ({string.Join(",", parentNames)}) ");
                    }
                    if (!queryParam["ModuleConfigId"].IsEmpty())
                    {
                        dp.Add("ModuleConfigId", queryParam["ModuleConfigId"].ToString(), DbType.String);
                        strSql.Append(" AND t.ModuleConfigId=@ModuleConfigId ");
                    }

                }
               
                return this.BaseRepository("WSDBRead").FindList<ModuleModelData>(strSql.ToString(), dp);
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
        /// 根据模块编码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public (ModuleConfigEntity ModuleOne, IEnumerable<ModuleModelData> ModuleTwo) GetModuleListByCode(string code)
        {
            try
            {
                StringBuilder sb =new StringBuilder();
                // Only enabled modules with exactly this code qualify, and the code is bound as a
                // parameter.
                sb.Append($@"select * from  Store_ModuleConfig where  EnableMark =1 and ModuleCode = @code");
                var dp = new DynamicParameters(new { });
                dp.Add("code", code, DbType.String);
                // When several enabled rows share the code, only the first one returned is used,
                // and because the query has no ORDER BY, which row that is can vary. This lookup
                // uses WSDataLink, while the child query below uses WSDBRead.
                var data1 = this.BaseRepository("WSDataLink").FindList<ModuleConfigEntity>(sb.ToString(), dp).FirstOrDefault();

                // A null row, or a row without an id, stops here, so the child query never runs
                // with a null ParentId.
                if (data1?.ModuleConfigId != null)
                {
                    StringBuilder sb2 = new StringBuilder();
                    // The children are the enabled modules whose ParentId is the found module's
                    // id, aliased to ModuleModelData names; unlike GetWcfList, this query does not
                    // select TipsValue or EnableMark.
                    sb2.Append($@"select ModuleConfigId,ParentId,ModuleCode, ModuleName 'ModuleModelName',ModuleSubTitle 'ModuleModelSubTitle',
                            ModuleType,ModuleMsg 'ModuleModelMsg',FunctionalMode,BackgroundImage,TipsType,SortCode
                            from  Store_ModuleConfig(NOLOCK) where EnableMark =1 and ParentId = @ParentId");
                    var dp2 = new DynamicParameters(new { });
                    dp2.Add("ParentId", data1.ModuleConfigId, DbType.String);
                    var data2 = this.BaseRepository("WSDBRead").FindList<ModuleModelData>(sb2.ToString(), dp2);

                    // The signature names the tuple elements ModuleOne and ModuleTwo.
                    return (data1, data2);
                }
                // The tuple's default value is (null, null), so callers test ModuleOne before they
                // use ModuleTwo.
                return default((ModuleConfigEntity, IEnumerable<ModuleModelData>));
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
