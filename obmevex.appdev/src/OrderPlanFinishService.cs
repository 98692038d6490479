/*
 * Reads and writes rows of the dl_om_orderplanfinish table through the inherited BaseRepository,
 * keyed by OrderPlanFinshId. The query methods select a fixed list of work order columns and can
 * narrow it with a condition and parameters taken from a JSON string; one of them also pages. The
 * save method inserts or updates depending on whether a key is passed in, and returns the key that
 * was used.
 */
using Dapper;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Text;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 创建时间：2019.09.18 15:31
    /// 描 述：完工工单报表
    /// </summary>
    public class OrderPlanFinishService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// Returns the whole table when queryJson or its searchWhere entry is empty.
        /// </summary>
        public Task<IEnumerable<Dl_om_orderplanfinishEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.OrderPlanFinshId,t.OrderPlanRunningId,t.OrderPlanId,t.ProductCode,t.ItemId,t.ProductType,t.WipEntityId,t.WipEntityName,t.BomHeaderId,t.MesPlanOrder,t.ErpStartDate,t.MesStartDate,t.IsLocked,t.IsRunning,t.itemCode,t.Param1,t.Param2,t.Param3,t.IsQualified,t.UserAccount,t.UserName,t.RealStartTime,t.RealEndTime
                            FROM dl_om_orderplanfinish t 
                            ");
            // 1 = 1 matches every row, so any filtering happens in the wrapping query built below.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                JObject queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // SearchWhere.Check receives both the raw condition and the base SQL, and its
                    // return value becomes the outer WHERE clause.
                    string searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    // The base query becomes derived table t, so the condition filters on the
                    // selected column names.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    dynamic searchParams = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    // The JSON keys of searchParams become Dapper parameter names and must match
                    // the @names in the condition.
                    dp.AddDynamicParams(searchParams);
                }
            }
            return this.BaseRepository().FindList<Dl_om_orderplanfinishEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// The same query and filter as GetList, with pagination passed on to FindList.
        /// </summary>
        public Task<IEnumerable<Dl_om_orderplanfinishEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.OrderPlanFinshId,t.OrderPlanRunningId,t.OrderPlanId,t.ProductCode,t.ItemId,t.ProductType,t.WipEntityId,t.WipEntityName,t.BomHeaderId,t.MesPlanOrder,t.ErpStartDate,t.MesStartDate,t.IsLocked,t.IsRunning,t.itemCode,t.Param1,t.Param2,t.Param3,t.IsQualified,t.UserAccount,t.UserName,t.RealStartTime,t.RealEndTime
                            FROM dl_om_orderplanfinish t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                JObject queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    string searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    dynamic searchParams = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(searchParams);
                }
            }
            return this.BaseRepository().FindList<Dl_om_orderplanfinishEntity>(strSql.ToString(), dp, pagination);
        }

        public async Task<Dl_om_orderplanfinishEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_om_orderplanfinishEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            // Deletes by matching OrderPlanFinshId, the key column used throughout this service.
            await this.BaseRepository().DeleteAny<Dl_om_orderplanfinishEntity>(new { OrderPlanFinshId = keyValue });
        }
        /// <summary>
        /// With an empty keyValue, a new GUID is assigned when OrderPlanFinshId is empty and the
        /// row is inserted; otherwise keyValue overwrites OrderPlanFinshId and the row is updated.
        /// For example, passing "" with an entity whose key is empty inserts it under a fresh GUID
        /// and returns that GUID.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_om_orderplanfinishEntity dl_om_orderplanfinishEntity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_om_orderplanfinishEntity.OrderPlanFinshId))
                {
                    dl_om_orderplanfinishEntity.OrderPlanFinshId = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(dl_om_orderplanfinishEntity);
            }
            else
            {
                dl_om_orderplanfinishEntity.OrderPlanFinshId = keyValue;
                await this.BaseRepository().Update(dl_om_orderplanfinishEntity);
            }
            return dl_om_orderplanfinishEntity.OrderPlanFinshId;
        }
        #endregion
    }
}
