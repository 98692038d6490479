/*
 * Stores per-product trace records in dl_om_ordertrace, keyed by ProductId. GetSql builds the
 * column list and, when queryJson carries a searchWhere, wraps it in an outer filter; it adds that
 * filter's parameters to the caller's DynamicParameters. The list and page queries share GetSql.
 * SaveEntity inserts or updates by keyValue, and Delete removes rows by ProductId.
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
    /// 描 述：订单跟踪（产品生产轨迹）
    /// </summary>
    public class OrderPlanTraceService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// 查询语句：searchWhere（以 t 为别名的条件）与 searchParams（其参数）包在基础查询外
        /// </summary>
        private static string GetSql(string queryJson, DynamicParameters dp)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.ProductId,t.PlanIdFK,t.ProductCode,t.ProductType,t.WipEntityName,t.BomHeaderId,t.itemCode,t.ItemId,t.MesPlanOrder,t.ErpStartDate,t.MesStartDate,t.ProductStartDate,t.ProductEndDate,t.IsQualified,t.NgStation,t.QualityTrace,t.MaterialTrace,t.CurrentTray,t.workersInfo,t.UserAccount,t.Param2,t.Param3
                            FROM dl_om_ordertrace t 
                            ");
            // Without a search filter this always-true condition returns every trace row.
            strSql.Append(" where 1 = 1");
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // searchWhere applies to derived table t, so it can test trace columns such as
                    // t.IsQualified or t.NgStation. Its text passes through SearchWhere.Check
                    // first.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString()));
                    // searchParams is required alongside a non-empty searchWhere and is turned
                    // into named parameters, so {"ng":"S3"} binds @ng.
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            return strSql.ToString();
        }
        public Task<IEnumerable<Dl_om_ordertraceEntity>> GetList(string queryJson)
        {
            // GetSql adds any search parameters to dp, so this same instance must go to FindList.
            var dp = new DynamicParameters(new { });
            return this.BaseRepository().FindList<Dl_om_ordertraceEntity>(GetSql(queryJson, dp), dp);
        }
        public Task<IEnumerable<Dl_om_ordertraceEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var dp = new DynamicParameters(new { });
            return this.BaseRepository().FindList<Dl_om_ordertraceEntity>(GetSql(queryJson, dp), dp, pagination);
        }
        public Task<Dl_om_ordertraceEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Dl_om_ordertraceEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            // Removes rows whose ProductId equals keyValue.
            await this.BaseRepository().DeleteAny<Dl_om_ordertraceEntity>(new { ProductId = keyValue });
        }
        public async Task<string> SaveEntity(string keyValue, Dl_om_ordertraceEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                // On insert an existing ProductId is kept; a null or empty one is replaced by a
                // GUID string.
                if (string.IsNullOrEmpty(entity.ProductId))
                {
                    entity.ProductId = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(entity);
            }
            else
            {
                // On update keyValue overrides the entity's ProductId, and that value is what gets
                // returned.
                entity.ProductId = keyValue;
                await this.BaseRepository().Update(entity, true);
            }
            return entity.ProductId;
        }
        #endregion
    }
}
