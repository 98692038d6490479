/*
 * Reads and writes rows of the cw_history table. GetList returns every row unless the JSON holds
 * searchWhere. In that case it wraps the base SELECT in an outer query whose condition comes from
 * SearchWhere.Check and binds the values in searchParams. GetPageList instead knows four fixed
 * filters, binds all five parameters every time and hands pagination to the repository. Rows are
 * keyed by a nullable integer ID, which SaveEntity takes from the insert result for new rows.
 */
using System;
using System.Collections.Generic;
using ibll;
using evtelio.autofac.extension;
using obmevex.util;
using obmevex.application;
using Dapper;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace bll
{
    public class HistoryService : ServiceBase
    {
        #region 获取数据
        public Task<IEnumerable<Cw_historyEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append(@"SELECT 
                            t.ID,t.ProductType,t.ProductCode,t.ItemCode,t.WipEntityName,t.ZP10,t.ZP20,t.ZP30,t.ZP40_1,t.ZP40_2,t.ZP50_2,t.ZP50_1,t.BZ01_1,t.ZP60,t.BomHeaderId,t.CreateTime,t.UpdateTime,t.ZP70_1,t.ZP70_2,t.ZP80,t.ZP90,t.BZ01,t.BZ02
                            FROM cw_history t 
                            ");
            strSql.Append(" where 1 = 1");
            var dp = new DynamicParameters(new { });

            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();

                // Without searchWhere the query stays unfiltered, even if other keys are present;
                // the leftover "where 1 = 1" adds nothing.
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // The base SELECT becomes a subquery aliased t, so the condition text from
                    // SearchWhere.Check can refer to its columns. Check also receives the inner
                    // SQL text.
                    strSql = new StringBuilder("SELECT * FROM (" + strSql.ToString() + ") t WHERE " + obmevex.appdev.SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString()));
                    // searchParams is parsed into an ExpandoObject, so each of its JSON properties
                    // becomes one named Dapper parameter for the condition.
                    dynamic SearchParams = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(queryParam["searchParams"].ToString());
                    dp.AddDynamicParams(SearchParams);
                }
            }
            return this.BaseRepository().FindList<Cw_historyEntity>(strSql.ToString(), dp);
        }
        public Task<IEnumerable<Cw_historyEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            // This column list also includes IsOK, which GetList does not select.
            strSql.Append(@"SELECT 
                            t.ID,t.ProductType,t.ProductCode,t.ItemCode,t.WipEntityName,t.ZP10,t.ZP20,t.ZP30,t.ZP40_1,t.ZP40_2,t.ZP50_2,t.ZP50_1,t.BZ01_1,t.ZP60,t.BomHeaderId,t.CreateTime,t.UpdateTime,t.ZP70_1,t.ZP70_2,t.ZP80,t.ZP90,t.BZ01,t.BZ02,t.IsOK
                            FROM cw_history t 
                            ");
            strSql.Append(" where 1 = 1");
            var queryParam = queryJson.ToJObject();
            string productCode = null;
            string productType = null;
            string iSOK = null;
            // The time defaults are now and the other filters default to null. All five values are
            // bound below, but each placeholder appears in the SQL only when its filter was added.
            DateTime StartTime = DateTime.Now;
            DateTime EndTime = DateTime.Now;
            //查询条件
            if (!queryParam["productCode"].IsEmpty())
            {
                productCode = queryParam["productCode"].ToString();
                strSql.Append(" AND ProductCode = @productCode ");
            }
            // The CreateTime range applies only when both StartTime and EndTime are given, and
            // both ends are inclusive.
            if (!queryParam["StartTime"].IsEmpty() && !queryParam["EndTime"].IsEmpty())
            {
                StartTime = queryParam["StartTime"].ToDate();
                EndTime = queryParam["EndTime"].ToDate();
                strSql.Append(" AND( CreateTime >= @startTime AND CreateTime <= @endTime )");
            }
            if (!queryParam["productType"].IsEmpty())
            {
                productType = queryParam["productType"].ToString();

                strSql.Append(" AND ProductType = @productType ");
            }
            if (!queryParam["IsOK"].IsEmpty())
            {
                // IsOK is bound as the text of the JSON value, not converted to a number or a
                // boolean.
                iSOK = queryParam["IsOK"].ToString();
                strSql.Append(" AND IsOK = @IsOK ");
            }
            // The anonymous object's property names match the placeholders appended above, which
            // is how each value reaches its condition.
            return this.BaseRepository().FindList<Cw_historyEntity>(strSql.ToString(), new { productCode = productCode, startTime= StartTime, endTime= EndTime, productType = productType ,IsOK=iSOK },pagination);
        }
        public Task<Cw_historyEntity> GetEntity(int? keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Cw_historyEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(int? keyValue)
        {
            await this.BaseRepository().DeleteAny<Cw_historyEntity>(new
            {
                ID = keyValue
            });
        }
        public async Task<string> SaveEntity(int? keyValue, Cw_historyEntity cw_historyEntity)
        {

            // A null keyValue means a new row. The value Insert returns is stored as the entity's
            // ID, and that is what the method returns.
            if (!keyValue.HasValue)
            {


                cw_historyEntity.ID = await this.BaseRepository().Insert(cw_historyEntity);
            }
            else
            {
                // On update, keyValue replaces any ID on the entity, so the row updated is the one
                // keyValue names.
                cw_historyEntity.ID = keyValue;
                await this.BaseRepository().Update(cw_historyEntity, true);
            }
            // Nullable ToString gives an empty string when ID has no value.
            return cw_historyEntity.ID.ToString();
        }
        #endregion
    }
}
