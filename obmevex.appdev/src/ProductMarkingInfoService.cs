/*
 * Reads and writes dl_bm_productmarkinginfo rows through the ServiceBase repository. Both list
 * reads build their SQL with GetSql. GetSql can wrap the base select in an outer filter taken from
 * queryJson, after SearchWhere.Check has vetted it, and it loads the matching searchParams into
 * the Dapper parameter bag. SaveEntity inserts when keyValue is empty and updates otherwise.
 * Deletes match on MarkingInfoId.
 */
using Dapper;
using obmevex.application;
using obmevex.iappdev;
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
    /// 描 述：产品销售标识（铭牌）
    /// </summary>
    public class ProductMarkingInfoService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// 查询语句：searchWhere（以 t 为别名的条件）与 searchParams（其参数）包在基础查询外
        /// </summary>
        private static string GetSql(string queryJson, DynamicParameters dp)
        {
            var strSql = new StringBuilder();
            // These t.-qualified names are the only column names SearchWhere.Check will accept in
            // a filter, because Check collects them from this text.
            strSql.Append(@"SELECT 
                            t.MarkingInfoId,t.ItemCode,t.ProductCode,t.NameplateType,t.Type,t.BasicType,t.NameplateItemCode,t.CustomItemCode,t.EnableDate,t.BomMaturity,t.BomVersion
                            FROM dl_bm_productmarkinginfo t 
                            ");
            strSql.Append(" where 1 = 1");
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // Example: searchWhere "ItemCode = @c" becomes SELECT * FROM (base query) t
                    // WHERE ItemCode = @c. If any token is not allowed, Check throws
                    // ArgumentException before the query is built.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString()));
                    // Each property of the searchParams JSON object becomes a named parameter, so
                    // {"c":"A01"} binds @c.
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            return strSql.ToString();
        }
        public Task<IEnumerable<Dl_bm_productmarkinginfoEntity>> GetList(string queryJson)
        {
            // Arguments are evaluated left to right, so GetSql fills dp before FindList receives
            // it.
            var dp = new DynamicParameters(new { });
            return this.BaseRepository().FindList<Dl_bm_productmarkinginfoEntity>(GetSql(queryJson, dp), dp);
        }
        public Task<IEnumerable<Dl_bm_productmarkinginfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var dp = new DynamicParameters(new { });
            return this.BaseRepository().FindList<Dl_bm_productmarkinginfoEntity>(GetSql(queryJson, dp), dp, pagination);
        }
        public Task<Dl_bm_productmarkinginfoEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Dl_bm_productmarkinginfoEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await this.BaseRepository().DeleteAny<Dl_bm_productmarkinginfoEntity>(new { MarkingInfoId = keyValue });
        }
        public async Task<string> SaveEntity(string keyValue, Dl_bm_productmarkinginfoEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                // An id already set on the entity is kept, and only an empty one is replaced with
                // a new Guid string.
                if (string.IsNullOrEmpty(entity.MarkingInfoId))
                {
                    entity.MarkingInfoId = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(entity);
            }
            else
            {
                // keyValue overrides any id in the entity body, so the update targets the row
                // named by the key.
                entity.MarkingInfoId = keyValue;
                await this.BaseRepository().Update(entity, true);
            }
            return entity.MarkingInfoId;
        }
        #endregion
    }
}
