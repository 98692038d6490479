/*
 * Reads and writes rows of the dl_mm_onlinematerialchannel table through the repository from
 * ServiceBase.BaseRepository(). Each query method builds its SQL in a StringBuilder and collects
 * values in a Dapper DynamicParameters bag, then hands both to FindList; GetPageList also passes
 * the pagination object. GetList filters on fixed equality fields, and GetList1 wraps the base
 * query in a caller-supplied condition. GetPageList joins the equipment and product line tables.
 * SaveEntity chooses insert or update from whether a key is passed, and may stamp the creation
 * time and user on the entity before writing.
 */
using Dapper;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 日 期：2024-01-21 17:05
    /// 描 述：上料记录服务类
    /// </summary>
    public class MaterialChannelManagementService : ServiceBase
    {
        /// <summary>
        /// 获取页面显示列表数据
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        /// </summary>
        public async Task<IEnumerable<Dl_mm_onlinematerialchannelEntity>> GetList(string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.o_OnlineId,t.o_MaterialName,t.o_MaterialType,t.o_MaterialNumber,t.o_OnlneChannelLocation,t.o_CreateTime,t.o_OfficeTime,t.o_StationFK,t.o_StationName,t.param1,t.param2,t.param3,t.o_SerialNo,t.ElectronicLabel1,t.ElectronicLabel2,t.c_CreateUserID_FK
                            FROM dl_mm_onlinematerialchannel t 
                            ");
            // The always-true condition lets every later filter be appended as " AND ..." without
            // checking whether it is the first one.
            strSql.Append(" where 1 = 1");

            // 虚拟参数
            var dp = new { };
            // Built from an empty anonymous object, so the bag starts with no values and gains
            // only those whose filters are applied below. The names given to Add must match the @
            // placeholders appended to the SQL.
            DynamicParameters parameter = new DynamicParameters(dp);
            // A null or empty queryJson skips all filtering and returns every row of the table.
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                //名称
                if (!queryParam["param1"].IsEmpty())
                {
                    // Each filter is an exact match on one column, added only when its key passes
                    // the IsEmpty check, and filters combine with AND. For example, if only
                    // o_StationFK = "A1" and o_OnlineId = "X" pass, the SQL ends with where 1 = 1
                    // AND t.o_StationFK = @o_StationFK AND t.o_OnlineId = @o_OnlineId, and the bag
                    // holds those two values.
                    parameter.Add("param1", queryParam["param1"].ToString(), DbType.String);
                    strSql.Append(" AND t.param1 = @param1 ");
                }
                //设备id
                if (!queryParam["o_StationFK"].IsEmpty())
                {
                    parameter.Add("o_StationFK", queryParam["o_StationFK"].ToString(), DbType.String);
                    strSql.Append(" AND t.o_StationFK = @o_StationFK ");
                }
                //在线物料id
                if (!queryParam["o_OnlineId"].IsEmpty())
                {
                    parameter.Add("o_OnlineId", queryParam["o_OnlineId"].ToString(), DbType.String);
                    strSql.Append(" AND t.o_OnlineId = @o_OnlineId ");
                }
                //设备名称
                if (!queryParam["o_StationName"].IsEmpty())
                {
                    parameter.Add("o_StationName", queryParam["o_StationName"].ToString(), DbType.String);
                    strSql.Append(" AND t.o_StationName = @o_StationName ");
                }
                //物料通道位置
                if (!queryParam["o_OnlneChannelLocation"].IsEmpty())
                {
                    parameter.Add("o_OnlneChannelLocation", queryParam["o_OnlneChannelLocation"].ToString(), DbType.String);
                    strSql.Append(" AND t.o_OnlneChannelLocation = @o_OnlneChannelLocation ");
                }
            }

            // No pagination is passed, so all matching rows come back in one result.
            return await this.BaseRepository().FindList<Dl_mm_onlinematerialchannelEntity>(strSql.ToString(), parameter);
        }

        /// <summary>
        /// 获取页面显示列表数据1
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        /// </summary>
        public async Task<IEnumerable<Dl_mm_onlinematerialchannelEntity>> GetList1(string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.o_OnlineId,t.o_MaterialName,t.o_MaterialType,t.o_MaterialNumber,t.o_OnlneChannelLocation,t.o_CreateTime,t.o_OfficeTime,t.o_StationFK,t.o_StationName,t.param1,t.param2,t.param3,t.o_SerialNo,t.ElectronicLabel1,t.ElectronicLabel2,t.c_CreateUserID_FK
                            FROM dl_mm_onlinematerialchannel t 
                            ");
            strSql.Append(" where 1 = 1");

            // 虚拟参数
            var dp = new { };
            DynamicParameters parameter = new DynamicParameters(dp);
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // Only searchWhere decides whether filtering happens. When it is used,
                // searchParams is read as well and should carry values for the placeholders in
                // that condition.
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // SearchWhere.Check receives the condition text together with the current base
                    // SQL, and the string it returns becomes the outer WHERE clause.
                    string searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    // The base query becomes a derived table aliased t, so the condition can refer
                    // to its selected column names. The text then reads SELECT * FROM (SELECT ...
                    // where 1 = 1) t WHERE followed by the checked condition.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    var searchParams = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    // Each property of the deserialized searchParams object becomes a named
                    // parameter in the initially empty bag.
                    parameter.AddDynamicParams(searchParams);
                }
            }

            return await this.BaseRepository().FindList<Dl_mm_onlinematerialchannelEntity>(strSql.ToString(), parameter);
        }

        /// <summary>
        /// 获取页面显示列表数据
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        /// </summary>
        public async Task<IEnumerable<Dl_mm_onlinematerialchannelEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            // Left joins keep channel rows that have no matching equipment or product line, with
            // the joined columns left null.
            strSql.Append(@"SELECT 
                                t.o_OnlineId,t.o_MaterialName,t.o_MaterialType,t.o_MaterialNumber,t.o_OnlneChannelLocation,t.o_CreateTime,t.o_OfficeTime,t.o_StationFK,t.o_StationName,t.param1,t.param2,t.param3,t.o_SerialNo,t.ElectronicLabel1,t.ElectronicLabel2,t.c_CreateUserID_FK,
                                t1.EquipmentName,t1.EquipmentId,t2.ProductlineId,t2.ProductLineName
                                FROM dl_mm_onlinematerialchannel t left join dl_em_equipmentmanage t1 on t.o_StationFK=t1.EquipmentId left join dl_em_productlineinfo t2 on t1.ProductLineFk=t2.ProductlineId
                            ");
            strSql.Append(" where 1 = 1");
            // 虚拟参数
            var dp = new { };
            DynamicParameters parameter = new DynamicParameters(dp);
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                //名称
                if (!queryParam["param1"].IsEmpty())
                {
                    parameter.Add("param1", queryParam["param1"].ToString(), DbType.String);
                    strSql.Append(" AND t.param1 = @param1 ");
                }
                //设备id
                if (!queryParam["o_StationFK"].IsEmpty())
                {
                    parameter.Add("o_StationFK", queryParam["o_StationFK"].ToString(), DbType.String);
                    strSql.Append(" AND t.o_StationFK = @o_StationFK ");
                }
                //在线物料id
                if (!queryParam["o_OnlineId"].IsEmpty())
                {
                    parameter.Add("o_OnlineId", queryParam["o_OnlineId"].ToString(), DbType.String);
                    strSql.Append(" AND t.o_OnlineId = @o_OnlineId ");
                }
                //产线id
                if (!queryParam["ProductlineId"].IsEmpty())
                {
                    parameter.Add("ProductlineId", queryParam["ProductlineId"].ToString(), DbType.String);
                    // This filter is on the joined product line table, so rows without a product
                    // line can never match it.
                    strSql.Append(" AND t2.ProductlineId = @ProductlineId ");
                }
            }
            // The pagination object is passed through to the repository's FindList overload
            // together with the SQL and parameters.
            return await this.BaseRepository().FindList<Dl_mm_onlinematerialchannelEntity>(strSql.ToString(), parameter, pagination);
        }

        /// <summary>
        /// 获取实体
        /// <param name="keyValue">主键id</param>
        /// <returns></returns>
        /// </summary>
        public async Task<Dl_mm_onlinematerialchannelEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_mm_onlinematerialchannelEntity>(keyValue);
        }

        /// <summary>
        /// 删除实体
        /// <param name="keyValue">主键id</param>
        /// <returns></returns>
        /// </summary>
        public async Task Delete(string keyValue)
        {
            // Deletes by matching o_OnlineId to keyValue, so the key must be the online id value
            // itself.
            await this.BaseRepository().DeleteAny<Dl_mm_onlinematerialchannelEntity>(new { o_OnlineId = keyValue });
        }

        /// <summary>
        /// 保存表单（新增、修改）
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_mm_onlinematerialchannelEntity">实体实例</param>
        /// <returns></returns>
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_mm_onlinematerialchannelEntity dl_mm_onlinematerialchannelEntity)
        {
            // An empty keyValue means a new record; otherwise keyValue is taken as the id of the
            // row to update.
            if (string.IsNullOrEmpty(keyValue))
            {
                // Creation time and user are stamped only when the id is generated here. An entity
                // arriving with its own o_OnlineId is inserted with whatever values it already
                // carries.
                if (string.IsNullOrEmpty(dl_mm_onlinematerialchannelEntity.o_OnlineId))
                {
                    dl_mm_onlinematerialchannelEntity.o_OnlineId = Guid.NewGuid().ToString();
                    dl_mm_onlinematerialchannelEntity.o_CreateTime = DateTime.Now;
                    dl_mm_onlinematerialchannelEntity.c_CreateUserID_FK = this.GetUserId();
                }
                await this.BaseRepository().Insert<Dl_mm_onlinematerialchannelEntity>(dl_mm_onlinematerialchannelEntity);
            }
            else
            {

                // keyValue overwrites the entity's own id so the update targets that row. The
                // creation time and user are reset to the current time and caller on every update.
                dl_mm_onlinematerialchannelEntity.o_OnlineId = keyValue;
                dl_mm_onlinematerialchannelEntity.o_CreateTime = DateTime.Now;
                dl_mm_onlinematerialchannelEntity.c_CreateUserID_FK = this.GetUserId();
                await this.BaseRepository().Update<Dl_mm_onlinematerialchannelEntity>(dl_mm_onlinematerialchannelEntity, true); // 更新：null值也操作
            }

            // Returns the id of the row just written: the generated GUID, the caller's id, or
            // keyValue.
            return dl_mm_onlinematerialchannelEntity.o_OnlineId.ToString();
        }
    }
}
