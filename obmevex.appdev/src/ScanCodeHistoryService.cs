/*
 * Builds SQL text against the cw_scan_history table and runs it through the base repository to
 * list, page, fetch, delete and save scan records. Both list methods start from the same column
 * list followed by "where 1 = 1". GetList accepts a free-form condition plus its own parameter
 * object. GetPageList only accepts a fixed set of named filters, each bound as a parameter. Saving
 * chooses insert or update from whether a key was supplied.
 */
using System;
using System.Collections.Generic;
using System.Text;
using obmevex.application;
using obmevex.util;
using obmevex.iappdev;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json;

namespace obmevex.appdev
{
    public class ScanCodeHistoryService : ServiceBase
    {
        #region 获取数据

        public Task<IEnumerable<Cw_scan_historyEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append( @"SELECT 
                            t.ID,t.ScanCode,t.ProductCode,t.mCode,t.Station,t.CreateTime,t.IsSuccess,t.ProductType,t.Param2
                            FROM cw_scan_history t 
                            " );
            strSql.Append( " where 1 = 1" );
            // Starts empty so the query still runs with no parameters when queryJson is empty or
            // has no searchWhere.
            var dp = new DynamicParameters( new { } );

            if ( !string.IsNullOrEmpty( queryJson ) )
            {
                var queryParam = queryJson.ToJObject();
                // 判断存在的自定义查询格式
                if ( !queryParam["searchWhere"].IsEmpty() )
                {
                    // 在指定位置插入查询语句（自己根据查询语句的位置进行微调）
                    string whereSql = SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql.ToString());
                    // The first query becomes a derived table aliased t, so the supplied condition
                    // filters its result columns instead of being spliced into the inner WHERE.
                    strSql = new StringBuilder( "SELECT * FROM (" + strSql.ToString() + ") t WHERE " + whereSql );
                    // searchParams is read only when searchWhere is present, and its JSON
                    // properties become named parameters for placeholders in that condition.
                    dynamic searchParam = JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>( queryParam["searchParams"].ToString() );
                    dp.AddDynamicParams( searchParam );
                }
            }

            return this.BaseRepository().FindList<Cw_scan_historyEntity>( strSql.ToString(), dp );
        }
        /// <summary>
        /// 获取页面显示列表带分页
        /// </summary>
        /// <returns></returns>
        public Task<IEnumerable<Cw_scan_historyEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append( @"SELECT 
                            t.ID,t.ScanCode,t.ProductCode,t.mCode,t.Station,t.CreateTime,t.IsSuccess,t.ProductType,t.Param2
                            FROM cw_scan_history t 
                            " );
            // The always-true condition lets every filter below be appended as " AND ..." without
            // checking whether an earlier clause exists.
            strSql.Append( " where 1 = 1" );

            var queryParam = queryJson.ToJObject();
            string KeyWord = null;

            string productCode = null;
            if ( !queryParam["productCode"].IsEmpty() )
            {
                productCode = queryParam["productCode"].ToString();
                strSql.Append( " AND ProductCode = @productCode " );
            }

            // Both times default to now, but the SQL only refers to them when StartTime and
            // EndTime are both present. If only StartTime is given, no time clause is added, and
            // the two values are bound but not used.
            DateTime startTime = DateTime.Now;
            DateTime endTime = DateTime.Now;
            if ( !queryParam["StartTime"].IsEmpty() && !queryParam["EndTime"].IsEmpty() )
            {
                startTime = queryParam["StartTime"].ToDate();
                endTime = queryParam["EndTime"].ToDate();
                strSql.Append( " AND( CreateTime >= @startTime AND CreateTime <= @endTime )" );
            }

            string station = null;
            if ( !queryParam["Station"].IsEmpty() )
            {
                station = queryParam["Station"].ToString();
                strSql.Append( " AND Station = @Station " );
            }

            string productType = null;
            if ( !queryParam["productType"].IsEmpty() )
            {
                productType = queryParam["productType"].ToString();
                strSql.Append( " AND ProductType = @productType " );
            }

            string isOK = null;
            if ( !queryParam["IsOK"].IsEmpty() )
            {
                isOK = queryParam["IsOK"].ToString();
                strSql.Append( " AND IsOK = @IsOK " );
            }

            if ( !queryParam["KeyValue"].IsEmpty() )
            {
                // The keyword is wrapped in percent signs, so "A12" becomes "%A12%" and matches
                // anywhere in each listed column.
                KeyWord = "%" + queryParam["KeyValue"]?.ToString() + "%";
                strSql.Append( " AND (ScanCode like @KeyValue || mCode like @KeyValue || ProductCode like @KeyValue || Station like @KeyValue   )" );
            }

            // Every filter value is bound by name even when its clause was not appended; the
            // string filters that were not supplied stay null.
            var dp = new
            {
                productCode= productCode,
                startTime = startTime,
                endTime = endTime,
                Station= station,
                productType= productType,
                IsOK= isOK,
                KeyValue = KeyWord,
            };
            return this.BaseRepository().FindList<Cw_scan_historyEntity>( strSql.ToString(), dp, pagination );
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <returns></returns>
        public Task<Cw_scan_historyEntity> GetEntity(int? keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Cw_scan_historyEntity>( keyValue );
        }

        #endregion

        #region 提交数据

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public async Task Delete(int? keyValue)
        {
            await this.BaseRepository().DeleteAny<Cw_scan_historyEntity>(new {ID = keyValue });
        }
        /// <summary>
        /// 保存实体
        /// </summary>
        /// <returns></returns>
        public async Task<string> SaveEntity(int? keyValue, Cw_scan_historyEntity cw_scan_historyEntity)
        {
            if ( !keyValue.HasValue )
            {
                // The value returned by the repository's Insert becomes the record's ID.
                cw_scan_historyEntity.ID = await this.BaseRepository().Insert<Cw_scan_historyEntity>( cw_scan_historyEntity );
            }
            else
            {
                // The key argument wins over any ID already set on the entity.
                cw_scan_historyEntity.ID = keyValue;
                await this.BaseRepository().Update<Cw_scan_historyEntity>( cw_scan_historyEntity, true );
            }
            return cw_scan_historyEntity.ID.ToString();
        }

        #endregion
    }
}
