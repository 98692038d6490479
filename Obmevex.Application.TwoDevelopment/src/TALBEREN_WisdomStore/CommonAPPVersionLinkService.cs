/*
 * Data access for Store_CommonAPPVersionLink, built on RepositoryFactory. The list and paged reads
 * run hand-built SQL with Dapper parameters on the "WSDBRead" connection. Single-row reads,
 * deletes and saves use the "WSDataLink" connection. Filters come from a JSON query string: each
 * filter appends a SQL fragment plus a matching named parameter, so filter values stay out of the
 * SQL text. Every method rethrows ExceptionEx unchanged and wraps any other exception with
 * ExceptionEx.ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CommonAPPVersionLinkService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by both list queries; it names only mapped columns, and GetPageList
        /// appends the two joined customer columns to it.
        /// </summary>
        private string fieldSql;
        public CommonAPPVersionLinkService()
        {
            fieldSql = @"
                t.APPVersionLinkId,
                t.APPVersionId,
                t.StoreCustomerId,
                t.DownloadNums,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }
        public IEnumerable<CommonAPPVersionLinkEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The "where 1=1" lets every optional filter below start with AND, without
                // tracking which filter comes first.
                strSql.Append(" FROM Store_CommonAPPVersionLink t(nolock) where 1=1 ");
                // With an empty query string no filter is added, and every row of the table is
                // returned.
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // The EnCode filter is an EXISTS against Store_MachineMain, through the store
                    // customer's enabled machine links, and only matches machines whose EnabledMark is 1.
                    if (!queryParam["EnCode"].IsEmpty())
                    {
                        string enCode = queryParam["EnCode"].ToString();
                        // Example: {"EnCode":"M01","EnabledMark":"1"} adds this EXISTS clause and
                        // " and t.EnabledMark=@EnabledMark ", and binds EnCode to M01 and
                        // EnabledMark to 1.
                        strSql.Append(" AND EXISTS (SELECT * FROM Store_MachineMain(nolock) a JOIN Store_CustomerMachineLink(nolock) l ON l.MachineId=a.MachineId WHERE a.EnCode=@EnCode AND l.StoreCustomerId=t.StoreCustomerId and  a.EnabledMark=1 AND l.EnabledMark=1 ) ");
                        dp.Add("EnCode", enCode);
                    }
                    if (!queryParam["StoreCustomerId"].IsEmpty())
                    {
                        strSql.Append(" and t.StoreCustomerId=@StoreCustomerId ");
                        dp.Add("StoreCustomerId", queryParam["StoreCustomerId"].ToString());
                    }
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        strSql.Append(" and t.EnabledMark=@EnabledMark ");
                        // The value is bound as the string taken from the JSON, and the database
                        // converts it to match the column.
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString());
                    }
                }

                // The read-only list query goes to the "WSDBRead" connection.
                return this.BaseRepository("WSDBRead").FindList<CommonAPPVersionLinkEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        public IEnumerable<CommonAPPVersionLinkEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Example: {"APPVersionId":"abc"} gives " 1=1  and APPVersionId=@APPVersionId";
                // without APPVersionId every link is paged.
                string condition = " 1=1 ";
                var dp = new DynamicParameters(new { });
                var queryParam = queryJson.ToJObject();
                if (!queryParam["APPVersionId"].IsEmpty())
                {
                    string appVersionId = queryParam["APPVersionId"].ToString();
                    condition += " and APPVersionId=@APPVersionId";
                    dp.Add("APPVersionId", appVersionId);
                }
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                // The aliases match the entity's NotMapped properties, so the mapper fills
                // StoreCustomerName and StoreCustomerCode from the customer row.
                strSql.Append(fieldSql+",c.UserName as StoreCustomerName,c.EnCode as StoreCustomerCode");
                // The left join keeps links whose StoreCustomerId has no customer row; for those,
                // the name and code come back null.
                strSql.Append(" FROM Store_CommonAPPVersionLink t left join Client_CustomerMain c on(t.StoreCustomerId=c.CustomerId) where " + condition);
               
                // The repository pages this SQL using the pagination settings it is given.
                return this.BaseRepository("WSDBRead").FindList<CommonAPPVersionLinkEntity>(strSql.ToString(), dp, pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        public CommonAPPVersionLinkEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks up a single row by primary key on the "WSDataLink" connection, not on the
                // read connection that the lists use.
                return this.BaseRepository("WSDataLink").FindEntity<CommonAPPVersionLinkEntity>(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        public CommonAPPVersionLinkEntity GetEntityByField(Expression<Func<CommonAPPVersionLinkEntity,bool>>expression)
        {
            try
            {
                // Returns the first row matching the predicate, or null when no row matches.
                return this.BaseRepository("WSDataLink").IQueryable(expression).FirstOrDefault();
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        public void DeleteEntity(string keyValue) 
        {
            try
            {
                 // The row is removed outright by its key; DeleteMark is not involved.
                 this.BaseRepository("WSDataLink").Delete<CommonAPPVersionLinkEntity>(t=>t.APPVersionLinkId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        public void SaveEntity(string keyValue,CommonAPPVersionLinkEntity entity)
        {
            try
            {
                // A null or empty keyValue means insert; any other value means an update of the
                // row with that key.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify must run before Update so that the key and the modify audit fields
                    // are on the entity that gets written.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create sets the new GUID key and the defaults before Insert, so the caller's
                    // entity carries its new id afterwards.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert(entity);
                }
                                       
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

    }
}
