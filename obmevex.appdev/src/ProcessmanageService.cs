/*
 * Reads and writes dl_bm_process rows. Both list methods accept an optional searchWhere that
 * IsAllowedWhere must match in full before it is wrapped around the base SELECT; its @ values come
 * from searchParams. GetPageList differs only by passing pagination. SaveEntity inserts or updates
 * depending on whether a key is given, and Delete and GetEntity act on c_ProcessID.
 */
using Dapper;
using obmevex.application;
using obmevex.database;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    public class ProcessmanageService : ServiceBase
    {
        private static bool IsAllowedWhere(string where)
        {
            return Regex.IsMatch(where, @"^(?:\s|@\w+\b|(?:t\.)?(?:c_ProcessID|c_ProcessCode|c_ProcessName|c_Remark|n_EFlag|d_CreateTime|c_CreateUserID_FK|p_sort|parameter2)\b|(?:AND|OR|NOT|LIKE|IN|IS|NULL|BETWEEN)\b|\d|[=<>!(),])*$", RegexOptions.IgnoreCase);
        }

        #region 获取数据

        public async Task<IEnumerable<Dl_bm_processEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.c_ProcessID,t.c_ProcessCode,t.c_ProcessName,t.c_Remark,t.n_EFlag,t.d_CreateTime,t.c_CreateUserID_FK,t.p_sort,t.parameter2
                            FROM dl_bm_process t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                { 
                    var searchWhere = queryParam["searchWhere"].ToString();
                    // The check runs before concatenation, so a condition that does not match
                    // throws ArgumentException and no query is sent.
                    if (!IsAllowedWhere(searchWhere)) throw new System.ArgumentException("searchWhere");
                    // The outer alias t lets a condition use t.column as well as the bare column
                    // name, and IsAllowedWhere accepts both forms.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    // Required whenever searchWhere is present, because its keys become the
                    // parameters. For example, {"n":"%A%"} supplies @n.
                    var searchParams = queryParam["searchParams"].ToString();
                    //拷贝动态模态框中的查询
                    dynamic m = JsonConvert.DeserializeObject<ExpandoObject>(searchParams);
                    dp.AddDynamicParams(m);//这里添加进去将所有的键值对转换为属性
                }
            }
            return await this.BaseRepository().FindList<Dl_bm_processEntity>(strSql.ToString(),dp);                       
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页数据</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bm_processEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.c_ProcessID,t.c_ProcessCode,t.c_ProcessName,t.c_Remark,t.n_EFlag,t.d_CreateTime,t.c_CreateUserID_FK,t.p_sort,t.parameter2
                            FROM dl_bm_process t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var searchWhere = queryParam["searchWhere"].ToString();
                    if (!IsAllowedWhere(searchWhere)) throw new System.ArgumentException("searchWhere");
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + searchWhere);
                    var searchParams = queryParam["searchParams"].ToString();
                    //拷贝动态模态框中的查询
                    dynamic m = JsonConvert.DeserializeObject<ExpandoObject>(searchParams);
                    dp.AddDynamicParams(m);//这里添加进去将所有的键值对转换为属性
                }
            }


            // Filters the same way as GetList, and the pagination object is handed to FindList.
            return await this.BaseRepository().FindList<Dl_bm_processEntity>(strSql.ToString(),dp, pagination);
        }
        /// <summary>
        /// 获取详情
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task<Dl_bm_processEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_bm_processEntity>(keyValue);
        }
        #endregion
        #region 提交数据
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            // Deletes by matching c_ProcessID, the key that SaveEntity assigns.
            await this.BaseRepository().DeleteAny<Dl_bm_processEntity>(new { c_ProcessID = keyValue });
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_bm_processEntity">实体对象</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_bm_processEntity dl_bm_processEntity)
        {
            // An empty keyValue inserts, keeping a caller-set c_ProcessID or generating a GUID
            // string. Otherwise keyValue replaces the entity's key and the row is updated.
            if (string.IsNullOrEmpty(keyValue))
            {
                if (string.IsNullOrEmpty(dl_bm_processEntity.c_ProcessID))
                {
                    dl_bm_processEntity.c_ProcessID =System.Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(dl_bm_processEntity);
            }
            else
            {
                dl_bm_processEntity.c_ProcessID =keyValue;
                await this.BaseRepository().Update(dl_bm_processEntity, true);
            }
            return dl_bm_processEntity.c_ProcessID.ToString();
        }
        #endregion
    }
}
