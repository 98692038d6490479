/*
 * Reads and writes the station, tray and product history table dl_em_stationandproducthis through
 * the repository that ServiceBase provides. GetList and GetPageList build the same fixed column
 * query. Each may wrap that query in an outer filter taken from the JSON query and pass named
 * parameters with it. GetPageList differs only in handing the pagination object to the repository.
 * GetEntity, Delete and SaveEntity work by the primary key EqProuctHisid.
 */
using evtelio.autofac.@extension;
using Dapper;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using obmevex.application;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：机台托盘产品关系表历史记录服务类
    /// </summary>
    public class HisStationProductInfoService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// Returns every matching history row with no paging. When queryJson is null or empty, or
        /// holds no searchWhere, the base query runs unfiltered.
        /// </summary>
        public async Task<IEnumerable<Dl_em_stationandproducthisEntity>> GetList(string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.EqProuctHisid,t.h_StationId,t.h_StationName,t.h_ProductCode,t.h_TrayId,t.h_EnterDateTime,t.h_EndDateTime,t.h_Eq_Param1,t.h_Eq_Param2,t.h_Eq_Param3
                            FROM dl_em_stationandproducthis t 
                            ");
            // This inner condition always holds, so the base query filters nothing by itself; any
            // filtering comes from the outer wrapper below.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // 关键词查询
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // The condition text goes through SearchWhere.Check together with the current
                    // SQL, and whatever that call returns becomes the outer WHERE clause.
                    var searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    // Wrapping the base query as a derived table aliased t lets the condition
                    // refer to the selected columns by name.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql + ") t WHERE " + searchWhere);
                    // searchParams supplies the values for the named placeholders in the
                    // condition; for example {"code":"A1"} becomes parameter @code with value A1.
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            return await this.BaseRepository().FindList<Dl_em_stationandproducthisEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_em_stationandproducthisEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.EqProuctHisid,t.h_StationId,t.h_StationName,t.h_ProductCode,t.h_TrayId,t.h_EnterDateTime,t.h_EndDateTime,t.h_Eq_Param1,t.h_Eq_Param2,t.h_Eq_Param3
                            FROM dl_em_stationandproducthis t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // 关键词查询
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    strSql = new StringBuilder("SELECT * FROM (" + strSql + ") t WHERE " + searchWhere);
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            // Same query as GetList; the repository applies the pagination object to it.
            return await this.BaseRepository().FindList<Dl_em_stationandproducthisEntity>(strSql.ToString(), dp, pagination);
        }

         /// <summary>
        /// 实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task<Dl_em_stationandproducthisEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_em_stationandproducthisEntity>(keyValue);
        }
        #endregion
        #region 提交数据

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue">主键</param>
        public async Task Delete(string keyValue)
        {
            // Deletes by matching EqProuctHisid to keyValue, without loading the entity first.
            await this.BaseRepository().DeleteAny<Dl_em_stationandproducthisEntity>(new { EqProuctHisid = keyValue });
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_em_stationandproducthisEntity">机台托盘产品关系表历史记录实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_em_stationandproducthisEntity dl_em_stationandproducthisEntity)
        {
            // An empty keyValue means insert. The caller's own EqProuctHisid is kept if present;
            // otherwise a new GUID string is assigned, so the returned key is not empty.
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_em_stationandproducthisEntity.EqProuctHisid))
                {
                    dl_em_stationandproducthisEntity.EqProuctHisid = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert<Dl_em_stationandproducthisEntity>(dl_em_stationandproducthisEntity);
            }
            else
            {
                // For an update, keyValue overrides whatever id the entity carries, so the row
                // updated is the one named by keyValue.
                dl_em_stationandproducthisEntity.EqProuctHisid = keyValue;
                await this.BaseRepository().Update<Dl_em_stationandproducthisEntity>(dl_em_stationandproducthisEntity, true);
            }
            // Returns the key actually used, so a caller learns the generated id after an insert.
            return dl_em_stationandproducthisEntity.EqProuctHisid.ToString();
        }
        #endregion
    }
}
