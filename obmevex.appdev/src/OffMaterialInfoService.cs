/*
 * Queries and maintains dl_mm_offmaterialinfo rows through the repository from
 * ServiceBase.BaseRepository(). GetList and GetPageList build the same base SELECT and the same
 * optional caller-supplied condition. They differ only in that GetPageList hands the pagination
 * object to FindList. GetEntity and Delete work by primary key, and SaveEntity inserts or updates
 * depending on whether a key value is given.
 */
using Dapper;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 日 期：2018.01.18
    /// 描 述：下料信息
    /// </summary>
    public class OffMaterialInfoService : ServiceBase
    {
        /// <summary>
        /// 获取页面显示列表数据
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        /// </summary>
        public async Task<IEnumerable<Dl_mm_offmaterialinfoEntity>> GetList(string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.OffMaterialId,t.MaterialId,t.MaterialName,t.MaterialType,t.MaterialBatchCode,t.MaterialNumber,t.SupplyCompany,t.SupplyCompanyCode,t.Quantity,t.CreateTime,t.CreatorId,t.CreatorUser,t.StationID,t.channelLocationFK,t.param2,t.param3,t.param4,t.param5,t.OffDateTiem
                            FROM dl_mm_offmaterialinfo t 
                            ");
            // The always-true condition keeps the inner query valid when it is later wrapped as a
            // derived table.
            strSql.Append(" where 1 = 1");
            // 虚拟参数
            var dp = new { };
            DynamicParameters parameter = new DynamicParameters(dp);
            // A null or empty queryJson, or one whose searchWhere fails the IsEmpty check, returns
            // all rows unfiltered.
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())  //解析查询语句
                {
                    string searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString()); // 查询条件  
                    // Wrapping the base query as derived table t lets the condition use the
                    // selected column names directly. The result reads SELECT * FROM (SELECT ...
                    // where 1 = 1) t WHERE plus the checked condition.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    var outputParameters = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString()); // 参数值
                    // Every property of searchParams becomes a named parameter, so its names
                    // should match the placeholders used in searchWhere.
                    parameter.AddDynamicParams(outputParameters);
                }
            }
            return await this.BaseRepository().FindList<Dl_mm_offmaterialinfoEntity>(strSql.ToString(), parameter);
        }

        /// <summary>
        /// 获取页面显示列表数据
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        /// </summary>
        public async Task<IEnumerable<Dl_mm_offmaterialinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.OffMaterialId,t.MaterialId,t.MaterialName,t.MaterialType,t.MaterialBatchCode,t.MaterialNumber,t.SupplyCompany,t.SupplyCompanyCode,t.Quantity,t.CreateTime,t.CreatorId,t.CreatorUser,t.StationID,t.channelLocationFK,t.param2,t.param3,t.param4,t.param5,t.OffDateTiem
                            FROM dl_mm_offmaterialinfo t 
                            ");
            strSql.Append(" where 1 = 1");
            // 虚拟参数
            var dp = new { };
            DynamicParameters parameter = new DynamicParameters(dp);
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())  //解析查询语句
                {
                    string searchWhere = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString()); // 查询条件  
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    var outputParameters = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString()); // 参数值
                    parameter.AddDynamicParams(outputParameters);
                }
            }
            // Same SQL as GetList; the pagination object is the only difference in the call.
            return await this.BaseRepository().FindList<Dl_mm_offmaterialinfoEntity>(strSql.ToString(),parameter, pagination);
        }

        /// <summary>
        /// 获取实体
        /// <param name="keyValue">主键id</param>
        /// <returns></returns>
        /// </summary>
        public async Task<Dl_mm_offmaterialinfoEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_mm_offmaterialinfoEntity>(keyValue);
        }

        /// <summary>
        /// 删除实体
        /// <param name="keyValue">主键id</param>
        /// <returns></returns>
        /// </summary>
        public async Task Delete(string keyValue)
        {
            // Deletes every row whose OffMaterialId equals keyValue.
            await this.BaseRepository().DeleteAny<Dl_mm_offmaterialinfoEntity>(new { OffMaterialId = keyValue });
        }

        /// <summary>
        /// 保存表单（新增、修改）
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_mm_offmaterialinfoEntity">实体实例</param>
        /// <returns></returns>
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_mm_offmaterialinfoEntity dl_mm_offmaterialinfoEntity)
        {
            // An empty keyValue means insert, and a GUID is generated only when the entity has no
            // OffMaterialId of its own. No creation time or user is filled in on either path, so
            // those fields are written as the caller set them.
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_mm_offmaterialinfoEntity.OffMaterialId))
                {
                    dl_mm_offmaterialinfoEntity.OffMaterialId = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert<Dl_mm_offmaterialinfoEntity>(dl_mm_offmaterialinfoEntity);
            }
            else
            {
                // keyValue overrides any id on the entity so the update targets that row. Because
                // null values are written too, fields the caller left null are stored as null.
                dl_mm_offmaterialinfoEntity.OffMaterialId = keyValue;
                await this.BaseRepository().Update<Dl_mm_offmaterialinfoEntity>(dl_mm_offmaterialinfoEntity, true); // 更新：null值也操作
            }
            // Returns the id used for the write.
            return dl_mm_offmaterialinfoEntity.OffMaterialId.ToString();
        }
    }
}
