/*
 * Reads and writes rows of the dlf_stationinfo table through the base repository. Both list
 * methods build a fixed column list followed by "where 1 = 1". They can wrap it as a derived table
 * t filtered by a caller-supplied condition, which CheckWhereSql must accept first, and they bind
 * searchParams as named parameters. GetPageList differs only in passing the pagination object to
 * the repository. Saving inserts when no key is given, creating a GUID key if needed, and updates
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using obmevex.application;
using obmevex.util;
using obmevex.iappdev;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json;

namespace obmevex.appdev
{
    public class StationinfoService : ServiceBase
    {
        #region 获取数据

        public Task<IEnumerable<Dlf_stationinfoEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append( @"SELECT 
                            t.SationId,t.SationName,t.SationCode,t.StationDescription,t.S_Param1,t.S_Param2,t.S_Param3,t.S_Param4,t.S_Param5
                            FROM dlf_stationinfo t 
                            " );
            strSql.Append( " where 1 = 1" );
            var dp = new DynamicParameters( new { } );

            if ( !string.IsNullOrEmpty( queryJson ) )
            {
                var queryParam = queryJson.ToJObject();
                // 判断存在的自定义查询格式
                if ( !queryParam["searchWhere"].IsEmpty() )
                {
                    // 在指定位置插入查询语句（自己根据查询语句的位置进行微调）
                    string whereSql = CheckWhereSql( queryParam["searchWhere"].ToString() );
                    // The condition applies to the derived table t, which is why allowedWhereWords
                    // contains "t" for references such as t.SationName.
                    strSql = new StringBuilder( "SELECT * FROM (" + strSql.ToString() + ") t WHERE " + whereSql );
                    dynamic searchParam = JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>( queryParam["searchParams"].ToString() );
                    dp.AddDynamicParams( searchParam );
                }
            }

            return this.BaseRepository().FindList<Dlf_stationinfoEntity>( strSql.ToString(), dp );
        }
        /// <summary>
        /// 获取页面显示列表带分页
        /// </summary>
        /// <returns></returns>
        public Task<IEnumerable<Dlf_stationinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var strSql = new StringBuilder();
            strSql.Append( @"SELECT 
                            t.SationId,t.SationName,t.SationCode,t.StationDescription,t.S_Param1,t.S_Param2,t.S_Param3,t.S_Param4,t.S_Param5
                            FROM dlf_stationinfo t 
                            " );
            strSql.Append( " where 1 = 1" );
            var dp = new DynamicParameters( new { } );

            if ( !string.IsNullOrEmpty( queryJson ) )
            {
                var queryParam = queryJson.ToJObject();
                // 判断存在的自定义查询格式
                if ( !queryParam["searchWhere"].IsEmpty() )
                {
                    // 在指定位置插入查询语句（自己根据查询语句的位置进行微调）
                    string whereSql = CheckWhereSql( queryParam["searchWhere"].ToString() );
                    strSql = new StringBuilder( "SELECT * FROM (" + strSql.ToString() + ") t WHERE " + whereSql );
                    dynamic searchParam = JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>( queryParam["searchParams"].ToString() );
                    dp.AddDynamicParams( searchParam );
                }
            }

            return this.BaseRepository().FindList<Dlf_stationinfoEntity>( strSql.ToString(), dp, pagination );
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <returns></returns>
        public Task<Dlf_stationinfoEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Dlf_stationinfoEntity>( keyValue );
        }

        /// <summary>
        /// A case-insensitive set of the only words a custom condition may contain: the alias, a
        /// few SQL keywords and the selected columns. Parameter names after @ and numbers are not
        /// checked against it.
        /// </summary>
        private static readonly HashSet<string> allowedWhereWords = new HashSet<string>( StringComparer.OrdinalIgnoreCase )
        {
            "t", "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "BETWEEN",
            "SationId", "SationName", "SationCode", "StationDescription",
            "S_Param1", "S_Param2", "S_Param3", "S_Param4", "S_Param5"
        };

        private static string CheckWhereSql(string whereSql)
        {
            int pos = 0;
            // @name comes before plain identifiers, so a parameter token starts with '@' and skips
            // the word check. Two-character operators come before the single-character set.
            foreach ( Match m in Regex.Matches( whereSql, @"\s+|@\w+|[A-Za-z_]\w*|\d+|<>|!=|>=|<=|[=<>(),.]" ) )
            {
                // A match that starts past pos means the characters before it matched no token.
                // For example, "SationName = 'x'" fails at the quote, and the same rule after the
                // loop catches unmatched trailing characters.
                if ( m.Index != pos )
                {
                    throw new ArgumentException( "searchWhere" );
                }
                pos += m.Length;
                char c = m.Value[0];
                // Only tokens starting with a letter or underscore count as words, so "1" and ">="
                // skip this check while "SELECT" throws.
                if ( ( char.IsLetter( c ) || c == '_' ) && !allowedWhereWords.Contains( m.Value ) )
                {
                    throw new ArgumentException( "searchWhere" );
                }
            }
            if ( pos != whereSql.Length )
            {
                throw new ArgumentException( "searchWhere" );
            }
            return whereSql;
        }

        #endregion

        #region 提交数据

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            await this.BaseRepository().DeleteAny<Dlf_stationinfoEntity>(new {SationId = keyValue });
        }
        /// <summary>
        /// 保存实体
        /// </summary>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dlf_stationinfoEntity dlf_stationinfoEntity)
        {
            if ( string.IsNullOrEmpty( keyValue ) )
            {
                // An insert keeps an ID already set on the entity and only generates a GUID string
                // when it is empty.
                if ( string.IsNullOrEmpty( dlf_stationinfoEntity.SationId ) )
                {
                    dlf_stationinfoEntity.SationId = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert<Dlf_stationinfoEntity>( dlf_stationinfoEntity );
            }
            else
            {
                // On update, the key argument replaces any SationId on the entity.
                dlf_stationinfoEntity.SationId = keyValue;
                await this.BaseRepository().Update<Dlf_stationinfoEntity>( dlf_stationinfoEntity, true );
            }
            return dlf_stationinfoEntity.SationId.ToString();
        }

        #endregion
    }
}
