/*
 * Builds and runs the SQL for Common_AppUniVersion and writes entities through repositories
 * obtained from RepositoryFactory. The constructor fixes one column list in fieldSql that every
 * SELECT reuses. Reads go through the repository named WSDBRead and writes through WSDataLink.
 * SaveEntity also queries BaseDb to turn a folder id in UniFileUrl into a file path before
 * writing. Each method rethrows ExceptionEx as is and wraps any other exception with
 * ExceptionEx.ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
        /// <summary>
        /// BaseRepository comes from RepositoryFactory; the string passed to it selects which
        /// repository each call runs against.
        /// </summary>
        public class CommonAppUniVersionService : RepositoryFactory
        {
                /// <summary>
                /// 用于显示的字段
                /// </summary>
                string fieldSql;
                /// <summary>
                /// 无参构造
                /// </summary>
                public CommonAppUniVersionService()
                {
                        // The names here match the entity's property names, and the alias t
                        // matches the FROM clauses below. A property left out of this list comes
                        // back unset from every read in this class.
                        this.fieldSql = @"
                t.AppUniVersionId,
                t.AppVersionId,
                t.ExpandAppVersionIds,
                t.AppVersionCode,
                t.UniVersionId,
                t.UniVersionCode,
                t.VersionName,
                t.UniUpdateMsg,
                t.UniTestMark,
                t.UniFileUrl,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserNmae,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
                }
                #region 获取数据
                /// <summary>
                /// Returns every row: the SQL is the column list plus a bare FROM with no WHERE
                /// clause and no parameters.
                /// </summary>
                public IEnumerable<CommonAppUniVersionEntity> GetList(string queryJson)
                {
                        try
                        {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("SELECT ");
                                sb.Append(this.fieldSql);
                                sb.Append(" FROM Common_AppUniVersion t ");
                                return this.BaseRepository("WSDBRead").FindList<CommonAppUniVersionEntity>(sb.ToString());
                        }
                        catch (Exception ex)
                        {
                                // An ExceptionEx raised lower down is rethrown with its stack
                                // intact; any other exception is wrapped exactly once here.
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
                public IEnumerable<CommonAppUniVersionEntity> GetPageList(Pagination pagination, string queryJson)
                {
                        try
                        {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("SELECT ");
                                sb.Append(this.fieldSql);
                                // The SQL Server (nolock) hint lets this read run without waiting
                                // on writers' locks. The "where 1=1" lets every filter below start
                                // with "and", whichever filters are present.
                                sb.Append(" FROM Common_AppUniVersion t(nolock)  where 1=1 ");
                                // Filter values go into these parameters and never into the SQL
                                // text.
                                var dp = new DynamicParameters(new { });
                                if (queryJson.IsNotEmpty())
                                {
                                        // Each key is tested with IsNotEmpty before use, so only
                                        // the keys the caller fills in become conditions.
                                        var queryParam = queryJson.ToJObject();
                                        //应用打包版本GUID
                                        if (queryParam["AppUniVersionId"].IsNotEmpty())
                                        {
                                                dp.Add("AppUniVersionId", queryParam["AppUniVersionId"].ToString(), DbType.String);
                                                sb.Append(" and AppUniVersionId=@AppUniVersionId ");
                                        }
                                        if (queryParam["AppVersionId"].IsNotEmpty())
                                        {
                                                dp.Add("AppVersionId", queryParam["AppVersionId"].ToString(), DbType.String);
                                                sb.Append(" and AppVersionId=@AppVersionId ");
                                        }
                                        //主应用版本代码
                                        if (queryParam["AppVersionCode"].IsNotEmpty())
                                        {
                                                dp.Add("AppVersionCode", queryParam["AppVersionCode"].ToString(), DbType.String);
                                                sb.Append(" and AppVersionCode=@AppVersionCode ");
                                        }
                                        if (queryParam["AppVersionCodes"].IsNotEmpty())
                                        {
                                                // The comma list becomes a List<string>, which
                                                // Dapper expands for "in @AppVersionCodes" into one
                                                // parameter per item. "A,B" matches code A or B.
                                                // Empty pieces are kept, so "A,,B" also adds an
                                                // empty-string item.
                                                dp.Add("AppVersionCodes", queryParam["AppVersionCodes"].ToString().Split(',').ToList());
                                                sb.Append(" and AppVersionCode in @AppVersionCodes ");
                                        }
                                        //UniApp平台版本GUID
                                        if (queryParam["UniVersionId"].IsNotEmpty())
                                        {
                                                dp.Add("UniVersionId", queryParam["UniVersionId"].ToString(), DbType.String);
                                                sb.Append(" and UniVersionId=@UniVersionId ");
                                        }
                                        //测试标记:0正在研发、1：已测试通过
                                        if (!queryParam["UniTestMark"].IsEmpty())
                                        {
                                                // Like the other filters, the value is bound as
                                                // DbType.String using the token's string form, so a
                                                // JSON 1 is sent as "1".
                                                dp.Add("UniTestMark", queryParam["UniTestMark"].ToString(), DbType.String);
                                                sb.Append(" and UniTestMark=@UniTestMark ");
                                        }

                                }
                                // Both branches run the same filtered SQL and parameters; only the
                                // paged overload receives the pagination object.
                                if (pagination == null)
                                {
                                        return this.BaseRepository("WSDBRead").FindList<CommonAppUniVersionEntity>(sb.ToString(), dp);
                                }
                                else
                                {
                                        return this.BaseRepository("WSDBRead").FindList<CommonAppUniVersionEntity>(sb.ToString(), dp, pagination);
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
                /// <summary>
                /// Fetches one row by a parameterized key and returns the first match, or null when
                /// nothing matches. A null keyValue binds as SQL NULL, which the equality test does
                /// not match, so the result is also null.
                /// </summary>
                public CommonAppUniVersionEntity GetEntity(string keyValue)
                {
                        try
                        {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("SELECT ");
                                sb.Append(this.fieldSql);
                                sb.Append(" FROM Common_AppUniVersion t(nolock)  where 1=1 and AppUniVersionId=@keyValue ");
                                var dp = new DynamicParameters(new { });
                                dp.Add("keyValue", keyValue, DbType.String);
                                return this.BaseRepository("WSDBRead").FindList<CommonAppUniVersionEntity>(sb.ToString(), dp).FirstOrDefault();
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
                /// Deletes through WSDataLink with an expression that selects rows whose
                /// AppUniVersionId equals keyValue.
                /// </summary>
                public void DeleteEntity(string keyValue)
                {
                        try
                        {
                                this.BaseRepository("WSDataLink").Delete<CommonAppUniVersionEntity>(t => t.AppUniVersionId == keyValue);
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
                /// Resolves the file reference before inserting or updating, so the stored
                /// UniFileUrl is already the resolved value.
                /// </summary>
                public void SaveEntity(string keyValue, CommonAppUniVersionEntity entity)
                {
                        try
                        {
                                // UniFileUrl is treated as a folder id. When BaseDb holds an
                                // attachment whose F_FolderId equals it, the field becomes that
                                // attachment's F_FilePath. With no match the value stays as given,
                                // so a path saved earlier passes through unchanged on a later
                                // edit.
                                if(entity.UniFileUrl.IsNotEmpty())
                                {
                                        var folderId = entity.UniFileUrl;
                                        var annexs = this.BaseRepository("BaseDb").FindEntity<Obmevex.Application.Base.SystemModule.AnnexesFileEntity>(a => a.F_FolderId == folderId);
                                        if (annexs != null)
                                        {
                                                entity.UniFileUrl = annexs.F_FilePath;
                                        } 
                                }
                                else
                                {
                                        // Turns null into an empty string, so the entity is
                                        // written with "" rather than null.
                                        entity.UniFileUrl = "";
                                }

                                // Modify or Create must run before Update or Insert, because they
                                // set the key and timestamp that the write uses.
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
