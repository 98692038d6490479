/*
 * Reads and writes loading records in dl_mm_comematerialrecord through the base repository,
 * passing filter values as Dapper parameters. GetList selects a fixed column list and, when the
 * query JSON carries searchWhere, wraps it in an outer query filtered by that condition.
 * GetPageList joins the channel, equipment and production-line tables, adds up to three optional
 * equality filters, and leaves paging to the repository. GetEntity, Delete and SaveEntity address
 * one row by the string key l_LoadingId, and SaveEntity chooses insert or update from whether a
 * key is passed.
 */
using Dapper;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：上料记录表
    /// </summary>
    public class ComeMaterialRecordService : ServiceBase
    {
        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_mm_comematerialrecordEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.l_LoadingId,t.l_MaterialId,t.l_MaterialName,t.l_MaterialType,t.l_MaterialBatchCode,t.l_MaterialNumber,t.l_SupplyCompany,t.l_SupplyCompanyCode,t.l_Quantity,t.l_CreateTime,t.l_CreatorId,t.l_CreatorUser,t.l_StationID,t.ElectronicLabel1,t.ElectronicLabel2,t.channelLocationFK,t.param4,t.param5
                            FROM dl_mm_comematerialrecord t 
                            ");
            // The always-true condition lets every later filter be appended with a leading AND. In
            // GetList it simply stays inside the subquery once the query is wrapped.
            strSql.Append(" where 1 = 1");
            // Starts with no parameters and is filled only when filters apply, so with empty query
            // JSON the SQL runs with no parameters at all.
            var dp = new DynamicParameters(new { });
            #region 关键字查询
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // The searchWhere text is passed to SearchWhere.Check together with the
                    // current SQL, and the string it returns is the condition appended below.
                    string value = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    // Wrapping the base query as a derived table aliased t lets the condition name
                    // the selected columns directly, for example t.l_Quantity > @q filters the
                    // outer result.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + value);

                    // 动态传递数据库参数
                    var filter = JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    // Each property of searchParams becomes a named parameter, so placeholders
                    // such as @q in the condition bind to values from the JSON.
                    dp.AddDynamicParams(filter);
                }
            }
            #endregion
            // No pagination is passed, so the whole filtered result comes back.
            return await this.BaseRepository().FindList<Dl_mm_comematerialrecordEntity>(strSql.ToString(),dp:dp);
        }
        /// <summary>
        /// 获取表格数据列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>实体列表</returns>
        public async Task<IEnumerable<Dl_mm_comematerialrecordEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            // The LEFT JOINs keep loading records that have no matching channel, equipment or
            // line; for such records the joined columns come back null.
            strSql.Append(@"SELECT 
                            t.l_LoadingId,t.l_MaterialId,t.l_MaterialName,t.l_MaterialType,t.l_MaterialBatchCode,t.l_MaterialNumber,t.l_SupplyCompany,t.l_SupplyCompanyCode,t.l_Quantity,t.l_CreateTime,t.l_CreatorId,t.l_CreatorUser,t.l_StationID,t.ElectronicLabel1,t.ElectronicLabel2,t.channelLocationFK,t.param4,t.param5,
                            t1.o_OnlineId,t1.o_OnlneChannelLocation,t2.EquipmentId,t2.EquipmentName,t3.ProductlineId,t3.ProductLineName
                            FROM dl_mm_comematerialrecord t 
	                        LEFT JOIN  dl_mm_onlinematerialchannel t1 on t.channelLocationFK=t1.o_OnlineId
							left join dl_em_equipmentmanage t2 on t1.o_StationFK=t2.EquipmentId 
							left join dl_em_productlineinfo t3 on t2.ProductLineFk=t3.ProductlineId
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            #region 关键字查询
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // Each filter is added only when its JSON key holds a value, and that value is
                // bound as a string parameter rather than written into the SQL text.
                if (!queryParam["channelLocationFK"].IsEmpty())
                {
                    dp.Add("channelLocationFK", queryParam["channelLocationFK"].ToString(), DbType.String);
                    strSql.Append(" AND t.channelLocationFK = @channelLocationFK ");
                }
                if (!queryParam["EquipmentId"].IsEmpty())
                {
                    dp.Add("EquipmentId", queryParam["EquipmentId"].ToString(), DbType.String);
                    // A filter on a joined column drops rows whose join found nothing, because
                    // null never equals the parameter: a record with no channel disappears once
                    // EquipmentId is given.
                    strSql.Append(" AND t2.EquipmentId = @EquipmentId ");
                }
                if (!queryParam["ProductlineId"].IsEmpty())
                {
                    dp.Add("ProductlineId", queryParam["ProductlineId"].ToString(), DbType.String);
                    strSql.Append(" AND t3.ProductlineId = @ProductlineId ");
                }
            }
            #endregion
            // The repository applies paging from the pagination object to the SQL built above.
            return await this.BaseRepository().FindList<Dl_mm_comematerialrecordEntity>(strSql.ToString(), dp: dp , pagination: pagination);
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task<Dl_mm_comematerialrecordEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_mm_comematerialrecordEntity>(keyValue);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
           // Removes rows whose l_LoadingId column equals the given key.
           await this.BaseRepository().DeleteAny<Dl_mm_comematerialrecordEntity>(new { l_LoadingId = keyValue });
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="dl_mm_comematerialrecordEntity"></param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_mm_comematerialrecordEntity dl_mm_comematerialrecordEntity)
        {
            // A null or empty key selects the insert path.
            if (string.IsNullOrEmpty(keyValue))
            {
                // A caller-supplied l_LoadingId is kept, and only a missing one is replaced by a
                // new GUID string, so the key returned below is the one sent to Insert.
                if (string.IsNullOrEmpty(dl_mm_comematerialrecordEntity.l_LoadingId))
                {
                    dl_mm_comematerialrecordEntity.l_LoadingId = System.Guid.NewGuid().ToString();
                }
               await this.BaseRepository().Insert(dl_mm_comematerialrecordEntity);
            }
            else
            {
                // The key argument overrides any id already on the entity, so the update targets
                // the row named by keyValue.
                dl_mm_comematerialrecordEntity.l_LoadingId = keyValue;
                await this.BaseRepository().Update(dl_mm_comematerialrecordEntity,true);
            }
            // Returns the key for both paths: the new or kept id after an insert, or keyValue
            // after an update.
            return dl_mm_comematerialrecordEntity.l_LoadingId.ToString();
        }
    }
}
