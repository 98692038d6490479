/*
 * Queries and updates dl_bm_processandmaterial rows. GetList accepts a free-form searchWhere,
 * which IsSafeWhere must approve before it is wrapped around the base SELECT; searchParams
 * supplies its values. GetPageList and GetProcessMatsList instead read fixed JSON keys and append
 * parameterized AND clauses. Both also left-join process tables to expose technology and process
 * fields. SaveEntity inserts or updates depending on whether a key is passed, and Delete and
 * GetEntity act on m_materialProcessID.
 */
using Dapper;
using obmevex.application;
using obmevex.database;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    public class ProcessAndMaterialService : ServiceBase
    {
        #region 获取数据
 
        /// <summary>
        /// Unpaged. With no searchWhere, every row is returned.
        /// </summary>
        public async Task<IEnumerable<Dl_bm_processandmaterialEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.m_materialProcessID,t.t_TecholgyProcessIdFK,t.t_MaterialId,t.t_materialCode,t.t_materialName,t.t_quanity,t.t_Sort,t.t_IsJointMaterial,t.t_JointQuantiy,t.t_MaterialChannel,t.t_MaterialChannelName,t.t_IsTightened,t.t_TightValue,t.t_IsServo,t.t_Servo1,t.t_Servo2,t.t_ProductLineId
                            FROM dl_bm_processandmaterial t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                { 
                    var searchWhere = queryParam["searchWhere"].ToString();
                    // A rejected condition throws ArgumentException before any SQL is built or
                    // run.
                    if (!IsSafeWhere(searchWhere))
                    {
                        throw new System.ArgumentException("searchWhere");
                    }
                    // The outer alias t exposes only the selected columns, so a condition such as
                    // "t.t_Sort > @s" refers to the subquery's output.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    var searchParams = queryParam["searchParams"].ToString();
                    //拷贝动态模态框中的查询
                    dynamic m = JsonConvert.DeserializeObject<ExpandoObject>(searchParams);
                    dp.AddDynamicParams(m);//这里添加进去将所有的键值对转换为属性
                }
            }
            return await this.BaseRepository().FindList<Dl_bm_processandmaterialEntity>(strSql.ToString(),dp);                       
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页数据</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bm_processandmaterialEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            // LEFT JOIN keeps material rows that have no matching dl_bm_productmodelandprocess
            // row, and their c_TechnologyID_FK is null. Such rows drop out whenever the
            // c_TechnologyID_FK filter is applied, because an equality test against null is never
            // true.
            strSql.Append(@"SELECT  t1.c_TechnologyID_FK,t.m_materialProcessID,t.t_TecholgyProcessIdFK,t.t_MaterialId,t.t_materialCode,t.t_materialName,t.t_quanity,t.t_Sort,t.t_IsJointMaterial,t.t_JointQuantiy,t.t_MaterialChannel,t.t_MaterialChannelName,t.t_IsTightened,t.t_TightValue,t.t_IsServo,t.t_Servo1,t.t_Servo2,t.t_ProductLineId FROM dl_bm_processandmaterial t LEFT JOIN dl_bm_productmodelandprocess t1 on t1.c_TechPcsID=t.t_TecholgyProcessIdFK  
                            ");
            // The always-true clause lets each optional filter below be appended as " AND ..."
            // without tracking whether it is the first condition.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // The filters are independent and combine with AND. With both keys set, the query
                // ends "where 1 = 1 AND t1.c_TechnologyID_FK = @c_TechnologyID_FK AND
                // t.t_TecholgyProcessIdFK = @t_TecholgyProcessIdFK". searchWhere is not read here.
                if (!queryParam["c_TechnologyID_FK"].IsEmpty())
                {
                    // Values are bound as string parameters and never placed into the SQL text.
                    dp.Add("c_TechnologyID_FK", queryParam["c_TechnologyID_FK"].ToString(), DbType.String);
                    strSql.Append(" AND t1.c_TechnologyID_FK = @c_TechnologyID_FK ");
                }

                if (!queryParam["t_TecholgyProcessIdFK"].IsEmpty())
                {
                    dp.Add("t_TecholgyProcessIdFK", queryParam["t_TecholgyProcessIdFK"].ToString(), DbType.String);
                    strSql.Append(" AND t.t_TecholgyProcessIdFK = @t_TecholgyProcessIdFK ");
                }
            }
            return await this.BaseRepository().FindList<Dl_bm_processandmaterialEntity>(strSql.ToString(),dp, pagination);
        }
        /// <summary>
        /// 获取详情
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task<Dl_bm_processandmaterialEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_bm_processandmaterialEntity>(keyValue);
        }
        #endregion
        /// <summary>
        /// A case-insensitive set of every token IsSafeWhere accepts apart from @ parameters and
        /// digit runs. It holds the alias t, the selected columns, SQL keywords and single or
        /// paired operator characters.
        /// </summary>
        private static readonly HashSet<string> whereWords = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
        {
            "t", "m_materialProcessID", "t_TecholgyProcessIdFK", "t_MaterialId", "t_materialCode", "t_materialName", "t_quanity", "t_Sort",
            "t_IsJointMaterial", "t_JointQuantiy", "t_MaterialChannel", "t_MaterialChannelName", "t_IsTightened", "t_TightValue",
            "t_IsServo", "t_Servo1", "t_Servo2", "t_ProductLineId",
            "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "BETWEEN",
            "=", "<", ">", "<>", "!=", "<=", ">=", "(", ")", ",", "."
        };

        private static bool IsSafeWhere(string where)
        {
            foreach (Match m in Regex.Matches(where, @"@\w+|\w+|<>|!=|<=|>=|\S"))
            {
                var tok = m.Value;
                // A lone @ has length 1 and is rejected. Digit runs pass, so 1.5 is accepted as
                // the three tokens 1, . and 5.
                if ((tok.Length > 1 && tok[0] == '@') || whereWords.Contains(tok) || Regex.IsMatch(tok, @"^\d+$"))
                {
                    continue;
                }
                return false;
            }
            return true;
        }
        #region 提交数据
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            // Deletes by matching m_materialProcessID, the key that SaveEntity fills in.
            await this.BaseRepository().DeleteAny<Dl_bm_processandmaterialEntity>(new { m_materialProcessID = keyValue });
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_bm_processandmaterialEntity">实体对象</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_bm_processandmaterialEntity dl_bm_processandmaterialEntity)
        {
            // An empty keyValue inserts, keeping a caller-set m_materialProcessID or generating a
            // GUID string.
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_bm_processandmaterialEntity.m_materialProcessID))
                {
                    dl_bm_processandmaterialEntity.m_materialProcessID =System.Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(dl_bm_processandmaterialEntity);
            }
            else
            {
                // On update, keyValue replaces any key already on the entity, so the caller's key
                // decides which row changes.
                dl_bm_processandmaterialEntity.m_materialProcessID =keyValue;
                await this.BaseRepository().Update(dl_bm_processandmaterialEntity, true);
            }
            return dl_bm_processandmaterialEntity.m_materialProcessID.ToString();
        }
        #endregion

        
        /// <summary>
        /// Unpaged list joined through dl_bm_productmodelandprocess to dl_bm_process, adding
        /// station, current process, sort, technology and process name columns. Only
        /// c_TechnologyID_FK is read from queryJson, and without it every material row is returned.
        /// </summary>
        public async Task<IEnumerable<Dl_bm_processandmaterialEntity>> GetProcessMatsList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.m_materialProcessID,t.t_TecholgyProcessIdFK,t.t_MaterialId,t.t_materialCode,t.t_materialName,t.t_quanity,t.t_Sort,t.t_IsJointMaterial,t.t_JointQuantiy,t.t_MaterialChannel,t.t_MaterialChannelName,t.t_IsTightened,t.t_TightValue,t.t_IsServo,t.t_Servo1,t.t_Servo2,t.t_ProductLineId
                            ,t1.c_StationID_FK,t1.c_CurrentProcessID_FK,t1.c_sort ,t1.c_TechnologyID_FK,t2.c_ProcessName
                    FROM dl_bm_processandmaterial t
                    left join dl_bm_productmodelandprocess t1 ON t.t_TecholgyProcessIdFK=t1.c_TechPcsID
                    left join dl_bm_process t2 on t1.c_CurrentProcessID_FK=t2.c_ProcessID
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["c_TechnologyID_FK"].IsEmpty())
                {
                    dp.Add("c_TechnologyID_FK", queryParam["c_TechnologyID_FK"].ToString(), DbType.String);
                    strSql.Append(" AND t1.c_TechnologyID_FK = @c_TechnologyID_FK ");
                }
            }
            return await this.BaseRepository().FindList<Dl_bm_processandmaterialEntity>(strSql.ToString(), dp);
        }
        
    }
}
