/*
 * Reads and writes production-line feeding-port configuration rows in dl_cm_technologymaterialinfo
 * through the repository from ServiceBase. Each read method builds its SQL by appending fixed AND
 * fragments to a base query. Every filter value is bound as a Dapper string parameter and never
 * spliced into the text. GetList, GetPageList and GetListByConditions accept different sets of
 * filter keys, so a key that one method honors is ignored by another. SaveEntity chooses between
 * insert and update based on whether a key was passed. It returns the row's t_TecholgyProcessId.
 */
using Dapper;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 生产线配料口配置信息服务类
    /// </summary>
    public class TechnologyMaterialInfoService : ServiceBase
    {
        /// <summary>
        /// 获取生产线配料口配置信息列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_cm_technologymaterialinfoEntity>> GetList(string queryJson)
        {
            // The selected columns are the table's own fields, with no joins, so each row maps
            // one-to-one onto the entity.
            var expression =
                @"SELECT 
                            t.t_TecholgyProcessId,t.c_TechnologyID,t.t_MaterialId,t.t_materialCode,t.t_materialName,t.t_quanity,t.t_Sort,t.t_StationnId,t.t_StationName,t.t_MaterialChannel,t.t_MaterialChannelName,t.t_pram1,t.t_pram2,t.t_pram3,t.t_pram4,t.t_pram5,t.t_ProductLineId
                            FROM dl_cm_technologymaterialinfo t 
                            ";
            // The always-true clause lets every optional filter start with AND, whichever of them
            // are present.
            expression += " where 1 = 1";
            // Parameters are collected beside the SQL text, and each @name appended later must
            // have a matching entry added here.
            DynamicParameters dp = new DynamicParameters(new { });
            #region 查询参数
            // A null or empty queryJson skips every filter and returns all rows of the table.
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // Only t_ProductLineId, t_pram5 and t_StationnId are recognized here. Any other
                // key in the JSON adds no condition. For example,
                // {"t_ProductLineId":"L1","t_StationnId":"S2"} yields "where 1 = 1 AND
                // t.t_ProductLineId = @t_ProductLineId AND t.t_StationnId = @t_StationnId" with
                // two string parameters.
                if (!queryParam["t_ProductLineId"].IsEmpty())
                {
                    dp.Add("t_ProductLineId", queryParam["t_ProductLineId"].ToString(), DbType.String);
                    expression += " AND t.t_ProductLineId = @t_ProductLineId ";
                }
                if (!queryParam["t_pram5"].IsEmpty())
                {
                    dp.Add("t_pram5", queryParam["t_pram5"].ToString(), DbType.String);
                    expression += " AND t.t_pram5 = @t_pram5 ";
                }
                if (!queryParam["t_StationnId"].IsEmpty())
                {
                    dp.Add("t_StationnId", queryParam["t_StationnId"].ToString(), DbType.String);
                    expression += " AND t.t_StationnId = @t_StationnId ";
                }
            }
            #endregion
            // The repository runs the finished text with the collected parameters. ToString on a
            // string returns the same text.
            return this.BaseRepository().FindList<Dl_cm_technologymaterialinfoEntity>(expression.ToString(), dp);
        }
        /// <summary>
        /// 获取生产线配料口配置信息列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_cm_technologymaterialinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var expression =
                @"SELECT 
                            t.t_TecholgyProcessId,t.c_TechnologyID,t.t_MaterialId,t.t_materialCode,t.t_materialName,t.t_quanity,t.t_Sort,t.t_StationnId,t.t_StationName,t.t_MaterialChannel,t.t_MaterialChannelName,t.t_pram1,t.t_pram2,t.t_pram3,t.t_pram4,t.t_pram5,t.t_ProductLineId
                            FROM dl_cm_technologymaterialinfo t 
                            ";
            expression += " where 1 = 1";
            DynamicParameters dp = new DynamicParameters(new { });
            #region 查询参数
            // This paged variant filters on technology ID, process ID, station, channel and
            // channel name. It does not filter on product line or t_pram5 as GetList does.
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["c_TechnologyID"].IsEmpty())
                {
                    dp.Add("c_TechnologyID", queryParam["c_TechnologyID"].ToString(), DbType.String);
                    expression += " AND t.c_TechnologyID = @c_TechnologyID ";
                }
                if (!queryParam["t_TecholgyProcessId"].IsEmpty())
                {
                    dp.Add("t_TecholgyProcessId", queryParam["t_TecholgyProcessId"].ToString(), DbType.String);
                    expression += " AND t.t_TecholgyProcessId = @t_TecholgyProcessId ";
                }
                if (!queryParam["t_StationnId"].IsEmpty())
                {
                    dp.Add("t_StationnId", queryParam["t_StationnId"].ToString(), DbType.String);
                    expression += " AND t.t_StationnId = @t_StationnId ";
                }
                if (!queryParam["t_MaterialChannel"].IsEmpty())
                {
                    dp.Add("t_MaterialChannel", queryParam["t_MaterialChannel"].ToString(), DbType.String);
                    // Channel and channel name are matched exactly with =, not with LIKE.
                    expression += " AND t.t_MaterialChannel= @t_MaterialChannel ";
                }
                if (!queryParam["t_MaterialChannelName"].IsEmpty())
                {
                    dp.Add("t_MaterialChannelName", queryParam["t_MaterialChannelName"].ToString(), DbType.String);
                    expression += " AND t.t_MaterialChannelName= @t_MaterialChannelName ";
                }
            }
            #endregion
            // The same SQL and parameters are passed with the pagination object, and the
            // repository applies the paging.
            return this.BaseRepository().FindList<Dl_cm_technologymaterialinfoEntity>(expression.ToString(), dp, pagination);
        }
        /// <summary>
        /// 获取生产线配料口配置信息实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public Task<Dl_cm_technologymaterialinfoEntity> GetEntity(string keyValue)
        {
            // The lookup goes by the entity's key through the repository, with no SQL written
            // here.
            return this.BaseRepository().FindEntityByKey<Dl_cm_technologymaterialinfoEntity>(keyValue);
        }
        /// <summary>
        /// 删除生产线配料口配置信息
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            // The anonymous object names t_TecholgyProcessId as the column to match against
            // keyValue.
            await this.BaseRepository().DeleteAny<Dl_cm_technologymaterialinfoEntity>(new { t_TecholgyProcessId = keyValue });
        }
        /// <summary>
        /// 保存生产线配料口配置信息（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_cm_technologymaterialinfoEntity">生产线配料口配置信息实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue,Dl_cm_technologymaterialinfoEntity dl_cm_technologymaterialinfoEntity)
        {
            // An empty or null keyValue selects the insert path. Any other value selects the
            // update path for that key.
            if (string.IsNullOrEmpty(keyValue))
            {      
                // A process ID already set by the caller is kept on insert. A GUID string is
                // generated only when none was given.
                if (string.IsNullOrEmpty(dl_cm_technologymaterialinfoEntity.t_TecholgyProcessId))
                {
                    dl_cm_technologymaterialinfoEntity.t_TecholgyProcessId = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(dl_cm_technologymaterialinfoEntity);
            }
            else
            {
                // On update the passed key overwrites any ID already in the entity, so the row
                // addressed is always the one keyValue names.
                dl_cm_technologymaterialinfoEntity.t_TecholgyProcessId = keyValue;
                await this.BaseRepository().Update(dl_cm_technologymaterialinfoEntity, true);
            }
            // Either path ends with the ID set, so the caller receives the generated GUID after an
            // insert or keyValue after an update.
            return dl_cm_technologymaterialinfoEntity.t_TecholgyProcessId.ToString();
        }

        /// <summary>
        /// 获取生产线配料口配置信息列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public Task<IEnumerable<Dl_cm_technologymaterialinfoEntity>> GetListByConditions(string queryJson)
        {
            // Starts from the configuration table and left-joins a chain. The technology ID is
            // matched to a product type in dl_mm_productandchannel, that row's channel key leads
            // to the online material channel, the channel's station leads to equipment, and the
            // equipment's line leads to product line info. A configuration row with no match keeps
            // its own columns and gets NULL in the joined ones. A row matching several
            // product/channel rows appears once per match.
            var expression =
                @"SELECT 
                            t.t_TecholgyProcessId,t.c_TechnologyID,t.t_MaterialId,t.t_materialCode,t.t_materialName,t.t_quanity,t.t_Sort,t.t_StationnId,t.t_StationName,t.t_MaterialChannel,t.t_MaterialChannelName,t.t_pram1,t.t_pram2,t.t_pram3,t.t_pram4,t.t_pram5,t.t_ProductLineId,
                           t1.P_ProductName ,t2.o_OnlneChannelLocation,t2.o_OnlineId,t4.EquipmentName,t4.EquipmentId,t5.ProductLineName,t5.ProductlineId FROM  dl_cm_technologymaterialinfo t 
left join dl_mm_productandchannel t1 on t.c_TechnologyID=t1.P_PrdouctTypeID
left join dl_mm_onlinematerialchannel t2 on  t2.o_OnlineId=t1.P_channelFK

left join dl_em_equipmentmanage t4 on t2.o_StationFK=t4.EquipmentId
left join dl_em_productlineinfo t5 on t4.ProductLineFk=t5.ProductlineId
                            ";
            expression += " where 1 = 1";
            DynamicParameters dp = new DynamicParameters(new { });
            #region 查询参数
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // The filters on the base table are the same three as in GetList, applied to alias
                // t.
                if (!queryParam["t_ProductLineId"].IsEmpty())
                {
                    dp.Add("t_ProductLineId", queryParam["t_ProductLineId"].ToString(), DbType.String);
                    expression += " AND t.t_ProductLineId = @t_ProductLineId ";
                }
                if (!queryParam["t_pram5"].IsEmpty())
                {
                    dp.Add("t_pram5", queryParam["t_pram5"].ToString(), DbType.String);
                    expression += " AND t.t_pram5 = @t_pram5 ";
                }
                if (!queryParam["t_StationnId"].IsEmpty())
                {
                    dp.Add("t_StationnId", queryParam["t_StationnId"].ToString(), DbType.String);
                    expression += " AND t.t_StationnId = @t_StationnId ";
                }

                // This condition sits in WHERE on the left-joined equipment alias t4, so supplying
                // EquipmentName keeps only rows that found an equipment match with that exact
                // name.
                if (!queryParam["EquipmentName"].IsEmpty())
                {
                    dp.Add("EquipmentName", queryParam["EquipmentName"].ToString(), DbType.String);
                    expression += " AND t4.EquipmentName = @EquipmentName ";
                }
            }
            #endregion
            // The joined names and IDs come back in the same entity type that the plain reads use.
            return this.BaseRepository().FindList<Dl_cm_technologymaterialinfoEntity>(expression.ToString(), dp);
        }
    }
}
