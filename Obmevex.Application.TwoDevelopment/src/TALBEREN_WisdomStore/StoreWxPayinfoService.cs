/*
 * Reads and writes rows of Store_WxPayinfo, each linked to a WX_APPMain record by APPMainId,
 * through the repository named WSDataLink. GetList and GetPageList splice a shared column list
 * into SQL built in a StringBuilder and pass user values as Dapper parameters, while single-row
 * reads, deletes and saves go through the repository's entity methods. SaveEntity chooses Update
 * or Insert from whether a key is given, letting the entity's Modify or Create prepare it first.
 * Errors other than ExceptionEx are converted through ExceptionEx.ThrowServiceException.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dapper;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreWxPayinfoService : RepositoryFactory
    {
        /// <summary>
        /// Column list under alias t, set once in the constructor and shared by GetList and
        /// GetPageList; both queries must keep the table aliased as t.
        /// </summary>
        private string fieldSql;

        public StoreWxPayinfoService()
        {
            fieldSql = @"
                t.PayinfoId,
                t.MchId,
                t.APPMainId,
                t.PassKey,
                t.SecretKey,
                t.SerialNo,
                t.OpenStatus,
                t.APIV3Key,
                t.DeleteMark,
                t.EnabledMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";

        }


        public IEnumerable<WxPayinfoEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_WxPayinfo t where 1=1 ");

                // 添加查询条件
                if ( !queryJson.IsEmpty() )
                {
                    // 转为 JObject 类方便操作
                    var queryParam = queryJson.ToJObject();
                    // The APPMainId, CustomerId and MchId filters are independent and combine with
                    // AND; an empty queryJson returns every row.
                    if ( !queryParam["APPMainId"].IsEmpty() )
                    {
                        strSql.Append(" and t.APPMainId=@APPMainId ");
                        dynamicParameters.Add("@APPMainId", queryParam["APPMainId"].ToString());
                    }
                    //查询只有当前客户ID时支付信息
                    if ( queryParam["CustomerId"].IsNotEmpty() )
                    {
                        //自定义wx_appmain表联查
                        strSql.Append(" and exists( SELECT 1 FROM dbo.WX_APPMain a WHERE 1=1 and t.APPMainId=a.APPMainId and a.CustomerId=@CustomerId) ");
                        // EXISTS keeps a row only when its APPMainId has a WX_APPMain record with
                        // that CustomerId, so a row with no matching app record is excluded, and
                        // one with several matches is still returned once.
                        dynamicParameters.Add("@CustomerId", queryParam["CustomerId"].ToString());
                    }
                    if ( !queryParam["MchId"].IsEmpty() )
                    {
                        strSql.Append(" and t.MchId=@MchId ");
                        dynamicParameters.Add("@MchId", queryParam["MchId"].ToString());
                    }
                }
                return this.BaseRepository("WSDataLink").FindList<WxPayinfoEntity>(strSql.ToString(), dynamicParameters);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public IEnumerable<object> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append("SELECT w.CustomerName,");
                strSql.Append(fieldSql);
                // The LEFT JOIN keeps rows whose APPMainId has no WX_APPMain record, with
                // CustomerName null; a row whose APPMainId matches several WX_APPMain rows appears
                // once per match.
                strSql.Append(" FROM Store_WxPayinfo t  LEFT JOIN WX_APPMain w ON t.APPMainId = w.APPMainId where 1=1");
                // 添加查询条件
                if ( !queryJson.IsEmpty() )
                {
                    // 转为 JObject 类方便操作
                    var queryParam = queryJson.ToJObject();
                    if ( !queryParam["keyword"].IsEmpty() )
                    {
                        strSql.Append(" and t.MchId like @keyword ");
                        // The keyword is wrapped in % on both sides, so it matches MchId values
                        // containing it anywhere; no other column is searched.
                        dynamicParameters.Add("@keyword", "%" + queryParam["keyword"].ToString() + "%");
                    }
                }
                // Paging and ordering are left to FindList with the pagination object.
                return this.BaseRepository("WSDataLink").FindList<object>(strSql.ToString(), dynamicParameters, pagination);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public WxPayinfoEntity GetEntity(string keyValue)
        {
            try
            {
                // Single-row lookup by key value through the repository, not through built SQL, so
                // none of the list filters apply.
                return this.BaseRepository("WSDataLink").FindEntity<WxPayinfoEntity>(keyValue);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes by PayinfoId equality; an id matching no row deletes nothing.
                this.BaseRepository("WSDataLink").Delete<WxPayinfoEntity>(t => t.PayinfoId == keyValue);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public void SaveEntity(string keyValue, WxPayinfoEntity entity)
        {
            try
            {
                // A non-empty keyValue goes to Modify and then Update; a null or empty one goes to
                // Create and then Insert.
                if ( !string.IsNullOrEmpty(keyValue) )
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<WxPayinfoEntity>(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<WxPayinfoEntity>(entity);
                }
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
    }
}
