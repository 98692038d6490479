/*
 * Reads and writes rows of dl_cm_itemcodelist and keeps their child rows of
 * Dl_bm_productmodelandprocessEntity, linked by c_TechnologyID_FK holding the parent's i_itemId.
 * The list methods share one query shape: a fixed column list, optionally wrapped in an outer
 * query filtered by a caller-supplied condition. That condition is first passed to
 * SearchWhere.Check together with the base SQL, and its values are bound from searchParams.
 * SaveEntity writes the parent and its children inside one repository transaction.
 * GetDL_productmodelAndprocessList reads the children back by the same link.
 */
using Dapper;
using obmevex.application;
using obmevex.database;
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
    public class ItemCodeListService : ServiceBase
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_cm_itemcodelistEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.i_itemId,t.i_itemCode,t.i_technolgyFk,t.i_remark,t.i_isFalg,t.i_param1,t.i_param2
                            FROM dl_cm_itemcodelist t 
                            ");
            // The constant predicate keeps the base statement valid both on its own and as the
            // inner query of the filtered form.
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // The base SQL is passed along with the filter string, and the returned value
                    // is what gets spliced after WHERE.
                    var search = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    // Aliasing the inner query as t lets filters name columns as t.i_itemCode or
                    // just i_itemCode.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + search);
                    // Each property of the searchParams JSON object becomes a named parameter; for
                    // example, {"code":"A1"} binds @code.
                    dynamic expandoObj = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(expandoObj);
                }
            }

            return await this.BaseRepository().FindList<Dl_cm_itemcodelistEntity>(strSql.ToString(), dp);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_cm_itemcodelistEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.i_itemId,t.i_itemCode,t.i_technolgyFk,t.i_remark,t.i_isFalg,t.i_param1,t.i_param2
                            FROM dl_cm_itemcodelist t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    var search = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + search);
                    dynamic expandoObj = JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(expandoObj);
                }
            }

            // Same query as GetList; only the Pagination argument, handed to the repository's
            // FindList, differs.
            return await this.BaseRepository().FindList<Dl_cm_itemcodelistEntity>(strSql.ToString(), dp, pagination);
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task<Dl_cm_itemcodelistEntity> GetEntity(string keyValue)
        {
            return await this.BaseRepository().FindEntityByKey<Dl_cm_itemcodelistEntity>(keyValue);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            // Deletes only parent rows whose i_itemId equals keyValue; child rows linked through
            // c_TechnologyID_FK are not touched by this call.
            await this.BaseRepository().DeleteAny<Dl_cm_itemcodelistEntity>(new { i_itemId = keyValue });
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_cm_itemcodelistEntity">实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_cm_itemcodelistEntity dl_cm_itemcodelistEntity,
            IEnumerable<Dl_bm_productmodelandprocessEntity> dl_bm_productmodelandprocessEntityList)
        {
            // Every write below uses db, the repository returned by BeginTrans, and Commit is
            // reached only after the parent and every child write have completed.
            IRepository db = this.BaseRepository().BeginTrans();
            try
            {
                if (string.IsNullOrEmpty(keyValue))
                {
                    if (string.IsNullOrEmpty(dl_cm_itemcodelistEntity.i_itemId))
                    {
                        dl_cm_itemcodelistEntity.i_itemId = Guid.NewGuid().ToString();
                    }
                    await db.Insert(dl_cm_itemcodelistEntity);
                    // On insert, every child gets a fresh c_TechPcsID, replacing any id it arrived
                    // with, and is pointed at the new parent's i_itemId.
                    foreach (var item in dl_bm_productmodelandprocessEntityList)
                    {
                        item.c_TechPcsID = Guid.NewGuid().ToString();
                        item.c_TechnologyID_FK = dl_cm_itemcodelistEntity.i_itemId;
                        await db.Insert(item);
                    }
                }
                else
                {
                    dl_cm_itemcodelistEntity.i_itemId = keyValue;
                    await db.Update(dl_cm_itemcodelistEntity, true);
                    //先保存主表再保存从表
                    await db.DeleteAny<Dl_bm_productmodelandprocessEntity>(new { c_TechnologyID_FK = keyValue });
                    foreach (var item in dl_bm_productmodelandprocessEntityList)
                    {
                        if (string.IsNullOrEmpty(item.c_TechPcsID))
                        {
                            item.c_TechPcsID = Guid.NewGuid().ToString();
                        }
                        item.c_TechnologyID_FK = keyValue;
                        await db.Insert(item);
                    }
                }
                db.Commit();
                return dl_cm_itemcodelistEntity.i_itemId.ToString();
            }
            catch (Exception)
            {
                // Any failure, including a null child list failing at the foreach, rolls back the
                // parent and child writes and rethrows the original exception.
                db.Rollback();
                throw;
            }
        }


        /// <summary>
        /// 获取从表信息
        /// </summary>
        /// <param name="i_itemId">主键</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bm_productmodelandprocessEntity>> GetDL_productmodelAndprocessList(string i_itemId)
        {
            return await this.BaseRepository().FindList<Dl_bm_productmodelandprocessEntity>(new { c_TechnologyID_FK = i_itemId });
        }

    }
}
