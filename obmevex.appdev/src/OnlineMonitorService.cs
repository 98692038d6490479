/*
 * Reads and writes rows of the dl_online_alarmmonitor table through the inherited BaseRepository.
 * The query, fetch, delete and save methods use the same filtered-query and insert-or-update
 * patterns as the offline alarm service. It adds an open/close pair: InsertIfNotExists opens an
 * alarm as a row with n_state '0' only if that name has no open row, and UpdateIfExists closes all
 * open rows of a name. For example, raising alarm "A" twice adds one row; after it is closed,
 * raising "A" again adds a new row.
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
    /// 描 述：在线警告监视器
    /// </summary>
    public class OnlineMonitorService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// With an empty queryJson or an empty searchWhere, every row is returned; otherwise the
        /// base query is wrapped as derived table t and filtered by the condition from
        /// SearchWhere.Check.
        /// </summary>
        public Task<IEnumerable<Dl_online_alarmmonitorEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.s_id,t.d_createtime,t.d_finishtime,t.n_state,t.s_alarmname_f,t.s_spare1,t.s_spare2,t.s_spare3
                            FROM dl_online_alarmmonitor t 
                            ");
            // 1 = 1 matches every row, so the inner query itself never filters.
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
                    // The JSON keys of searchParams become parameter names and must match the
                    // @names in the condition.
                    dp.AddDynamicParams(searchParams);
                }
            }
            return this.BaseRepository().FindList<Dl_online_alarmmonitorEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// Identical to GetList except that the pagination object is handed to FindList.
        /// </summary>
        public Task<IEnumerable<Dl_online_alarmmonitorEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.s_id,t.d_createtime,t.d_finishtime,t.n_state,t.s_alarmname_f,t.s_spare1,t.s_spare2,t.s_spare3
                            FROM dl_online_alarmmonitor t 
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
            return this.BaseRepository().FindList<Dl_online_alarmmonitorEntity>(strSql.ToString(), dp, pagination);
        }

        public async Task<Dl_online_alarmmonitorEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_online_alarmmonitorEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            // Removes the rows whose s_id equals keyValue.
            await this.BaseRepository().DeleteAny<Dl_online_alarmmonitorEntity>(new { s_id = keyValue });
        }
        /// <summary>
        /// An empty keyValue inserts the entity, giving it a new GUID if s_id is empty; a non-empty
        /// keyValue overwrites s_id and updates the row. The s_id used is returned.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_online_alarmmonitorEntity dl_online_alarmmonitorEntity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_online_alarmmonitorEntity.s_id))
                {
                    dl_online_alarmmonitorEntity.s_id = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(dl_online_alarmmonitorEntity);
            }
            else
            {
                dl_online_alarmmonitorEntity.s_id = keyValue;
                await this.BaseRepository().Update(dl_online_alarmmonitorEntity);
            }
            return dl_online_alarmmonitorEntity.s_id;
        }
        /// <summary>
        /// 插入警告
        /// </summary>
        /// <param name="entity">警告信息</param>
        /// <returns></returns>
        public async Task<int> InsertIfNotExists(Dl_online_alarmmonitorEntity entity)
        {
            // The INSERT takes a one-row SELECT that yields nothing when an open row (n_state '0')
            // with the same name exists, so nothing is inserted in that case. State is always set
            // to '0' here, whatever the entity holds.
            string sql = @"insert into dl_online_alarmmonitor
                        (s_id, d_createtime, n_state, s_alarmname_f)
                        select @s_id, @d_createtime, '0', @s_alarmname_f
                        where not exists
                        (select * from dl_online_alarmmonitor where s_alarmname_f = @s_alarmname_f and n_state = '0' )";
            // Only s_id, d_createtime and s_alarmname_f are sent. Unlike SaveEntity, no GUID is
            // generated, so the caller must set s_id.
            return await this.BaseRepository().ExecuteSql(sql, new { s_id = entity.s_id, d_createtime = entity.d_createtime, s_alarmname_f = entity.s_alarmname_f });
        }
        /// <summary>
        /// 更新警告
        /// </summary>
        /// <param name="alarmName">警告名称</param>
        /// <param name="finishTime">完成时间</param>
        /// <returns></returns>
        public async Task<int> UpdateIfExists(string alarmName, DateTime finishTime)
        {
            // Sets n_state to '1' and stamps the finish time on all open rows with this name;
            // closed rows are untouched.
            string sql = @"update dl_online_alarmmonitor
                        set n_state = '1',
                        d_finishtime = @finishTime
                        where s_alarmname_f = @alarmName and n_state = '0';";
            // The finish time comes from the caller, whereas the offline service stamps
            // DateTime.Now itself.
            return await this.BaseRepository().ExecuteSql(sql, new { finishTime = finishTime, alarmName = alarmName });
        }
        #endregion


    }
}
