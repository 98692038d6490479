/*
 * Reads and writes rows of the dl_om_storeitemcode table, each pairing an s_itemCode with an
 * s_productCode plus two extra param columns, through the repository that ServiceBase provides.
 * GetList and GetPageList build the same SELECT. When queryJson carries a searchWhere, they wrap
 * that SELECT as a subquery filtered by the condition from SearchWhere.Check, and bind
 * searchParams as Dapper parameters. The paged variant also passes the Pagination to the
 * repository. GetEntity, Delete and SaveEntity work through the s_Id key, and SaveEntity inserts
 * or updates depending on whether keyValue is given.
 */
using Dapper;
using obmevex.iappdev;
using obmevex.application;
using obmevex.util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Text;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：商品对应条码数
    /// </summary>
    public class StoreItemCodeService : ServiceBase
    {
        /// <summary>
        /// 设计器关联
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns>返回树型列表Json</returns>
        public Task<IEnumerable<Dl_om_storeitemcodeEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.s_Id,t.s_itemCode,t.s_productCode,t.s_param1,t.s_param2
                            FROM dl_om_storeitemcode t 
                            ");
            // The always-true condition keeps the statement valid when no filter is applied and is
            // part of the base text handed to SearchWhere.Check.
            strSql.Append(" where 1 = 1");
            // Starts empty; parameters are merged in only when a searchWhere is present, so an
            // unfiltered query binds nothing.
            var dp = new DynamicParameters(new { });
            #region 查询条件
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // 查询条件
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    string where = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    // Wrapping the base query as subquery t lets the condition name the selected
                    // columns directly. If Check returns "s_itemCode = @code" and searchParams is
                    // {"code":"A1"}, the final text is SELECT * FROM (base) t WHERE s_itemCode =
                    // @code with @code bound to A1.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + where);
                    // searchParams is read only inside this branch, and each property of that JSON
                    // object becomes a named parameter.
                    var parameter = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(parameter);
                }
            }
            #endregion
            return this.BaseRepository().FindList<Dl_om_storeitemcodeEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// 设计器关联
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns>返回分页列表Json</returns>
        public Task<IEnumerable<Dl_om_storeitemcodeEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.s_Id,t.s_itemCode,t.s_productCode,t.s_param1,t.s_param2
                            FROM dl_om_storeitemcode t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            #region 查询条件
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // 查询条件
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    string where = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + where);
                    var parameter = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(parameter);
                }
            }
            #endregion
            // Same query building as GetList; the only difference is that pagination goes to the
            // repository's FindList overload.
            return this.BaseRepository().FindList<Dl_om_storeitemcodeEntity>(strSql.ToString(), dp, pagination);
        }
        /// <summary>
        /// 获取设计器信息
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public Task<Dl_om_storeitemcodeEntity> GetEntity(string keyValue)
        {
                return this.BaseRepository().FindEntityByKey<Dl_om_storeitemcodeEntity>(keyValue);
        }
        /// <summary>
        /// 删除设计器数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            // Deletes the rows whose s_Id column equals keyValue.
            await this.BaseRepository().DeleteAny<Dl_om_storeitemcodeEntity>(new { s_Id = keyValue });
        }
        /// <summary>
        /// 保存设计器数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_om_storeitemcodeEntity">设计器信息</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_om_storeitemcodeEntity dl_om_storeitemcodeEntity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                // An s_Id the caller already set is kept; only an empty one is replaced by a new
                // GUID string.
                if (string.IsNullOrEmpty(dl_om_storeitemcodeEntity.s_Id))
                {
                    dl_om_storeitemcodeEntity.s_Id = Guid.NewGuid().ToString();
                }
                    await this.BaseRepository().Insert<Dl_om_storeitemcodeEntity>(dl_om_storeitemcodeEntity);
                
            }
            else
            {
                // keyValue overrides any s_Id in the entity, so the update is aimed at the row the
                // caller named.
                dl_om_storeitemcodeEntity.s_Id = keyValue;
                    await this.BaseRepository().Update<Dl_om_storeitemcodeEntity>(dl_om_storeitemcodeEntity, true);
            }
            // Returns the key actually used, whether generated, supplied in the entity, or taken
            // from keyValue, so the caller can refer to the saved row.
            return dl_om_storeitemcodeEntity.s_Id;
        }
    }
}
