/*
 * Reads and writes production work orders in dl_om_orderplanrunning, keyed by OrderPlanRunningId.
 * GetList and GetPageList both take their SQL and parameters from GetSql and differ only in the
 * Pagination passed on. SaveEntity inserts or updates depending on keyValue, and the two delete
 * methods remove rows by key or by ProductCode.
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
    /// 描 述：生产工单
    /// </summary>
    public class OrderPlanRunningService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// 查询语句：searchWhere（以 t 为别名的条件）与 searchParams（其参数）包在基础查询外
        /// </summary>
        private static string GetSql(string queryJson, DynamicParameters dp)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.OrderPlanRunningId,t.OrderPlanId,t.ProductCode,t.ItemId,t.ProductType,t.WipEntityId,t.WipEntityName,t.BomHeaderId,t.MesPlanOrder,t.ErpStartDate,t.MesStartDate,t.IsLocked,t.IsRunning,t.itemCode,t.Param1,t.Param2,t.Param3,t.UserAccount,t.UserName,t.RealStartTime
                            FROM dl_om_orderplanrunning t 
                            ");
            // Gives the base query a WHERE clause that matches every row until a filter is wrapped
            // around it.
            strSql.Append(" where 1 = 1");
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // Wrapping the base query as derived table t lets searchWhere refer to
                    // t.ProductCode, t.IsRunning and the other selected columns. Its text goes
                    // through SearchWhere.Check before it is appended.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString()));
                    // Properties of the searchParams object become named parameters on dp, so
                    // {"code":"A1"} binds @code. It is read whenever searchWhere is non-empty.
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            return strSql.ToString();
        }
        public Task<IEnumerable<Dl_om_orderplanrunningEntity>> GetList(string queryJson)
        {
            // GetSql adds any search parameters to dp, so the same instance must reach FindList.
            var dp = new DynamicParameters(new { });
            return this.BaseRepository().FindList<Dl_om_orderplanrunningEntity>(GetSql(queryJson, dp), dp);
        }
        public Task<IEnumerable<Dl_om_orderplanrunningEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var dp = new DynamicParameters(new { });
            // Same SQL and parameters as GetList; paging is left to FindList through the
            // Pagination argument.
            return this.BaseRepository().FindList<Dl_om_orderplanrunningEntity>(GetSql(queryJson, dp), dp, pagination);
        }
        public Task<Dl_om_orderplanrunningEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Dl_om_orderplanrunningEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await this.BaseRepository().DeleteAny<Dl_om_orderplanrunningEntity>(new { OrderPlanRunningId = keyValue });
        }
        public async Task<string> SaveEntity(string keyValue, Dl_om_orderplanrunningEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                // Insert keeps an id already on the entity and generates a GUID string only when
                // it is null or empty.
                if (string.IsNullOrEmpty(entity.OrderPlanRunningId))
                {
                    entity.OrderPlanRunningId = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(entity);
            }
            else
            {
                // For an update, keyValue overrides the entity's own id, so the row updated is the
                // one named by keyValue.
                entity.OrderPlanRunningId = keyValue;
                await this.BaseRepository().Update(entity, true);
            }
            // The returned id is keyValue for updates, and the kept or generated id for inserts.
            return entity.OrderPlanRunningId;
        }
        /// <summary>
        /// 按序列号删除（可能多条）
        /// </summary>
        public async Task DeleteByProductCode(string ProductCode)
        {
            await this.BaseRepository().DeleteAny<Dl_om_orderplanrunningEntity>(new { ProductCode = ProductCode });
        }
        #endregion
    }
}
