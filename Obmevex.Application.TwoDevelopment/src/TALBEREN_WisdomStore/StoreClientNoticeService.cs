/*
 * Reads and writes client notices in the Store_ClientNotice table through the repository named
 * WSDataLink, building SQL Server text by hand with Dapper parameters for the values taken from
 * the query JSON. The constructor sets the shared column list in fieldSql, which GetList,
 * GetPageList and GetEntity reuse. The paged and single-row reads add customer fields through a
 * left join with Store_CustomerMain. Deletion is soft: rows get DeleteMark 1 and EnabledMark 0,
 * and the list queries filter on DeleteMark to hide them. Every method rethrows an ExceptionEx as
 * is and converts any other exception through ExceptionEx.ThrowServiceException.
 */
using System;
using System.Text;
using System.Data;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using Obmevex.DataBase.Repository;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 客户 服务类
    /// </summary>
    public class StoreClientNoticeService : RepositoryFactory
    {
        /// <summary>
        /// The column list uses the alias t, so it fits only queries that name Store_ClientNotice
        /// as t. Callers append extra joined columns after it with a leading comma.
        /// </summary>
        private string fieldSql;

        public StoreClientNoticeService()
        {
            fieldSql = @"
                t.NoticeId,
                t.StoreCustomerId,
                t.CategoryId,
                t.Name,
                t.SubName,
                t.Notice,
                t.DateMark,
                t.StartDate,
                t.EndDate,
                t.Tag,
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

        #region 获取数据

        /// <summary>
        /// 获取客户列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientNoticeEntity> GetList(string queryJson)
        {
            try
            {
                // isnull turns a null DeleteMark into 0, so rows never marked pass and only rows
                // marked 1 are left out. No other condition or ordering is applied.
                string strSql = " 1=1 and isnull(t.DeleteMark,'')<>1  ";
                StringBuilder strJoin = new StringBuilder();
                strJoin.Append("SELECT ");
                strJoin.Append(fieldSql);
                // The (nolock) hint reads without taking shared locks, so rows from uncommitted
                // transactions can appear in the result.
                strJoin.Append(" FROM Store_ClientNotice t(nolock) where " + strSql);
                return this.BaseRepository("WSDataLink").FindList<ClientNoticeEntity>(strJoin.ToString());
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
        /// <summary>
        /// 获取客户列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientNoticeEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });
                // Unlike GetList, this keeps only rows whose DeleteMark is 0 or null, so any value
                // other than 0 hides the row.
                string strSql = " 1=1 and isnull(t.DeleteMark,0)=0  ";
                if (!queryParam["keyword"].IsEmpty())
                {
                    var keyWord = queryParam["keyword"].ToString();
                    // The wildcards go into the parameter value, not into the SQL, so the keyword
                    // is matched as a substring of Name or SubName. For example, the keyword gold
                    // becomes %gold%, which matches a Name such as Rose gold.
                    dp.Add("keyword", "%" + keyWord + "%", DbType.String);
                    strSql += " and (t.Name like @keyword or t.SubName like @keyword) ";
                }
                if (!queryParam["StoreCustomerId"].IsEmpty())
                {
                    var StoreCustomerId = queryParam["StoreCustomerId"].ToString();
                    dp.Add("StoreCustomerId", StoreCustomerId, DbType.String);
                    // Filters are appended with AND, so keyword and customer can be combined. An
                    // absent or empty key adds nothing.
                    strSql += " and t.StoreCustomerId=@StoreCustomerId";
                }
                StringBuilder strJoin = new StringBuilder();
                strJoin.Append("SELECT ");
                // The aliases CusEnCode, LoginName and StoreCustomerName name the values taken
                // from the joined customer row. The left join keeps notices whose customer row is
                // missing, with those three values null.
                strJoin.Append(fieldSql + ",c.EnCode CusEnCode,c.LoginName,c.UserName StoreCustomerName");
                strJoin.Append(" FROM Store_ClientNotice t(nolock) left join Store_CustomerMain c(nolock) on(t.StoreCustomerId=c.StoreCustomerId) ");
                strJoin.Append(" where " + strSql);
                // Paging, and the ordering it uses, are left to the repository's FindList overload
                // that takes pagination.
                return this.BaseRepository("WSDataLink").FindList<ClientNoticeEntity>(strJoin.ToString(), dp, pagination);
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
        /// <summary>
        /// 获取客户实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientNoticeEntity GetEntity(string keyValue)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                dp.Add("NoticeId", keyValue, DbType.String);
                // There is no DeleteMark filter here, so a soft-deleted notice is still returned
                // by its id. top 1 limits the result to one row.
                string strSql = " 1=1 and t.NoticeId=@NoticeId  ";
                StringBuilder strJoin = new StringBuilder();
                strJoin.Append("SELECT top 1 ");
                strJoin.Append(fieldSql + ",c.UserName StoreCustomerName");
                strJoin.Append(" FROM Store_ClientNotice t(nolock) left join Store_CustomerMain c(nolock) on(t.StoreCustomerId=c.StoreCustomerId) where " + strSql);

                return this.BaseRepository("WSDataLink").FindEntity<ClientNoticeEntity>(strJoin.ToString(), dp);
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

        /// <summary>
        /// 获取客户端公告列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ResClientNotice> GetClientNotices(string queryJson, Pagination pagination)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                StringBuilder strJoin = new StringBuilder();
                // StartDate and EndDate are converted with style 21, so this query returns them as
                // text in the form yyyy-mm-dd hh:mi:ss.mmm rather than as datetime values.
                strJoin.Append(@" SELECT 
                t.NoticeId,
                t.StoreCustomerId,
                t.CategoryId,
                t.Name,
                t.SubName,
                t.Notice,
                t.DateMark,
				 CONVERT(varchar(100), t.StartDate , 21 ) StartDate,
				 CONVERT(varchar(100), t.EndDate , 21 ) EndDate,
                t.Tag,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName FROM [dbo].[Store_ClientNotice] t(nolock) where 1=1  and isnull(t.DeleteMark,0)=0 ");
               
                // An empty queryJson skips all filters and returns every notice not marked
                // deleted.
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (!queryParam["StoreCustomerId"].IsEmpty())
                    {
                        var StoreCustomerId = queryParam["StoreCustomerId"].ToString();
                        dp.Add("StoreCustomerId", StoreCustomerId, DbType.String);
                        strJoin.Append(" and t.StoreCustomerId =@StoreCustomerId ");
                    }
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark, DbType.String);
                        // Passing EnabledMark also applies a date window. A notice with DateMark
                        // null or 0 always passes; one with DateMark 1 passes only while the
                        // server's current time lies between StartDate and EndDate inclusive. For
                        // example, with EnabledMark 1, DateMark 1, StartDate yesterday and EndDate
                        // tomorrow, the notice passes; the same notice drops out after EndDate.
                        strJoin.Append(" and (t.EnabledMark =@EnabledMark  AND (ISNULL(t.DateMark,0)=0 OR (t.DateMark=1 AND GETDATE() BETWEEN t.StartDate AND t.EndDate))) ");
                    }
                }
                // With pagination, the repository pages the result. Without it, the full list is
                // returned sorted by enabled state first and then by last change, where a
                // never-modified row counts by its CreateDate.
                if (pagination!=null)
                {
                    return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ResClientNotice>(strJoin.ToString(), dp, pagination);
                }
                else
                {
                    strJoin.Append(" ORDER BY EnabledMark desc,ISNULL(ModifyDate,CreateDate) DESC ");
                    return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ResClientNotice>(strJoin.ToString(), dp);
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
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                UserInfo userInfo = LoginUserInfo.Get();
                // keyValue carries one or more ids separated by commas; for example, a,b gives two
                // ids. Ids with no matching row are skipped. A null keyValue throws at Split, and
                // the exception is rethrown through ThrowServiceException.
                List<string> NoticeIdSz = new List<string>(keyValue.Split(','));
                var list = this.BaseRepository("WSDataLink").FindList<ClientNoticeEntity>(x => NoticeIdSz.Contains(x.NoticeId)).ToList();
                List<ClientNoticeEntity> ClientNoticeEntitySz = new List<ClientNoticeEntity>();
                for (int i = 0; i < list.Count(); i++)
                {
                    ClientNoticeEntity entity = new ClientNoticeEntity();
                    entity = list[i];
                    // This is a soft delete: the row stays in the table. DeleteMark 1 hides it
                    // from the list queries, and EnabledMark 0 drops it from the EnabledMark
                    // filter of GetClientNotices. The logged-in user is recorded as the last
                    // modifier.
                    entity.DeleteMark = 1;
                    entity.EnabledMark = 0;
                    entity.ModifyDate = DateTime.Now;
                    entity.ModifyUserId = userInfo.userId;
                    entity.ModifyUserName = userInfo.realName;
                    ClientNoticeEntitySz.Add(entity);
                }
                // All collected rows are sent in one Update call; when no id matched, the list
                // passed is empty.
                this.BaseRepository("WSDataLink").Update(ClientNoticeEntitySz);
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
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ClientNoticeEntity entity)
        {
            try
            {
                // A non-empty keyValue means an edit: Modify receives the key before Update.
                // Otherwise Create runs before Insert, so the new row is prepared first.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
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
        #endregion
    }
}
