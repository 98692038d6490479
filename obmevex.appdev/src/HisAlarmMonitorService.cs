/*
 * Reads and writes rows of the dl_offline_alarmmonitor table through the BaseRepository inherited
 * from ServiceBase, with no state kept between calls. The two query methods build the same fixed
 * column list and can narrow it with a condition and parameters taken from a JSON string; one of
 * them also pages. Single rows are fetched, deleted, inserted or updated by s_id. Open alarms,
 * marked by n_state '0', are closed by name. A cleanup method purges every row created seven or
 * more days before the call.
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
    /// 创建时间：2019.10.09 11:04
    /// 描 述：离线警告监视器
    /// </summary>
    public class HisAlarmMonitorService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// Returns every row when queryJson is null or empty, or when its searchWhere entry is
        /// empty; otherwise the base query is filtered as below.
        /// </summary>
        public Task<IEnumerable<Dl_offline_alarmmonitorEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.s_id,t.d_createtime,t.d_finishtime,t.n_state,t.s_alarmname_f,t.s_spare1,t.s_spare2,t.s_spare3
                            FROM dl_offline_alarmmonitor t 
                            ");
            // The base query has no filter of its own, since 1 = 1 matches every row; any
            // filtering comes from the outer query built further down.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                // For example, given {"searchWhere":"n_state = @s","searchParams":{"s":"0"}}, the
                // condition is passed through SearchWhere.Check, the query becomes SELECT * FROM
                // (base query) t WHERE followed by the condition that Check returns, and @s is
                // bound to "0".
                JObject queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    string searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    // Running the base query as a derived table named t lets the condition filter
                    // on the selected columns.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    dynamic searchParams = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    // Each key of searchParams becomes a Dapper parameter with that name, so the
                    // keys must match the @names used in searchWhere.
                    dp.AddDynamicParams(searchParams);
                }
            }
            return this.BaseRepository().FindList<Dl_offline_alarmmonitorEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// Builds the same query and filter as GetList, then also hands the pagination object to
        /// FindList.
        /// </summary>
        public Task<IEnumerable<Dl_offline_alarmmonitorEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.s_id,t.d_createtime,t.d_finishtime,t.n_state,t.s_alarmname_f,t.s_spare1,t.s_spare2,t.s_spare3
                            FROM dl_offline_alarmmonitor t 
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
            return this.BaseRepository().FindList<Dl_offline_alarmmonitorEntity>(strSql.ToString(), dp, pagination);
        }

        public async Task<Dl_offline_alarmmonitorEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_offline_alarmmonitorEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            // Deletes the rows whose s_id equals keyValue.
            await this.BaseRepository().DeleteAny<Dl_offline_alarmmonitorEntity>(new { s_id = keyValue });
        }
        /// <summary>
        /// An empty keyValue means insert, with a new GUID as s_id unless the entity already has
        /// one; otherwise keyValue overwrites the entity's s_id and the row is updated. In both
        /// cases the s_id that was used is returned.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_offline_alarmmonitorEntity dl_offline_alarmmonitorEntity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_offline_alarmmonitorEntity.s_id))
                {
                    dl_offline_alarmmonitorEntity.s_id = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(dl_offline_alarmmonitorEntity);
            }
            else
            {
                dl_offline_alarmmonitorEntity.s_id = keyValue;
                await this.BaseRepository().Update(dl_offline_alarmmonitorEntity);
            }
            return dl_offline_alarmmonitorEntity.s_id;
        }
        /// <summary>
        /// 更新离线警告
        /// </summary>
        /// <param name="alarmName">警告名称</param>
        /// <returns></returns>
        public async Task<int> UpdateIfExists(string alarmName)
        {
            string sql = @"update dl_offline_alarmmonitor
                        set n_state = '1',
                        d_finishtime = @finishTime
                        where s_alarmname_f = @alarmName and n_state = '0';";
            // Closes every open row with this alarm name at once, stamping them with the server's
            // local time; rows already at n_state '1' are left alone. It returns what ExecuteSql
            // returns.
            return await this.BaseRepository().ExecuteSql(sql, new { finishTime = DateTime.Now, alarmName = alarmName });
        }
        #endregion

        #region 后台任务
        /// <summary>
        /// 删除历史数据
        /// </summary>
        /// <returns></returns>
        public async Task Remove()
        {
            // If this runs at noon, every row created at or before noon seven days earlier is
            // deleted.
            DateTime operateTime = DateTime.Now.AddDays(-7);
            await this.BaseRepository().ExecuteSql("  Delete  From dl_offline_alarmmonitor where  d_createtime <= @operateTime ", new { operateTime = operateTime });
        }
        #endregion
    }
}
