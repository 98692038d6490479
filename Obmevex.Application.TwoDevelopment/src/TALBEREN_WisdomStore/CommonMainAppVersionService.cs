/*
 * Builds and runs the SQL for Common_MainAppVersion and writes entities through repositories
 * obtained from RepositoryFactory. The constructor fixes one column list in fieldSql that every
 * SELECT reuses. Reads go through WSDBRead and writes through WSDataLink. SaveEntity also queries
 * BaseDb to turn a folder id in ApkUrl into a file path before writing. Each method rethrows
 * ExceptionEx as is and wraps any other exception with ExceptionEx.ThrowServiceException.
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
        /// The string given to the inherited BaseRepository selects which repository each call runs
        /// against.
        /// </summary>
        public class CommonMainAppVersionService : RepositoryFactory
        {
                /// <summary>
                /// 用于显示的字段
                /// </summary>
                string fieldSql;
                /// <summary>
                /// 无参构造
                /// </summary>
                public CommonMainAppVersionService()
                {
                        // The names match the entity's properties, and the alias t matches every
                        // FROM clause below. A property missing here is left unset by all three
                        // reads.
                        this.fieldSql = @"
                t.AppVersionId,
                t.AppVersionCode,
                t.VersionId,
                t.VersionCode,
                t.AppId,
                t.VersionName,
                t.UpdateMsg,
                t.TestMark,
                t.ApkUrl,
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
                /// Returns every row: a bare SELECT with no WHERE clause and no parameters.
                /// </summary>
                public IEnumerable<CommonMainAppVersionEntity> GetList(string queryJson)
                {
                        try
                        {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("SELECT ");
                                sb.Append(this.fieldSql);
                                sb.Append(" FROM Common_MainAppVersion t ");
                                return this.BaseRepository("WSDBRead").FindList<CommonMainAppVersionEntity>(sb.ToString());
                        }
                        catch (Exception ex)
                        {
                                // ExceptionEx is rethrown with its stack; any other exception is
                                // wrapped once as a service exception.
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
                public IEnumerable<CommonMainAppVersionEntity> GetPageList(Pagination pagination, string queryJson)
                {
                        try
                        {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("SELECT ");
                                sb.Append(this.fieldSql);
                                // The SQL Server (nolock) hint lets the read run without waiting
                                // on writers' locks. The "where 1=1" lets each optional filter
                                // begin with "and".
                                sb.Append(" FROM Common_MainAppVersion t(nolock) where 1=1  ");
                                // Filter values are collected here as parameters and never
                                // concatenated into the SQL text.
                                var dp = new DynamicParameters(new { });
                                if (queryJson.IsNotEmpty())
                                {
                                        // Every key is tested with IsNotEmpty, so only the filters
                                        // a caller fills in become conditions, combined with AND.
                                        var queryParam = queryJson.ToJObject();
                                        //主应用版GUID
                                        if (queryParam["AppVersionId"].IsNotEmpty())
                                        {
                                                dp.Add("AppVersionId", queryParam["AppVersionId"].ToString(), DbType.String);
                                                sb.Append(" and AppVersionId=@AppVersionId ");
                                        }
                                        //主应用
                                        if (queryParam["AppId"].IsNotEmpty())
                                        {
                                                dp.Add("AppId", queryParam["AppId"].ToString(), DbType.String);
                                                sb.Append(" and AppId=@AppId ");
                                        }
                                        //主应用版本代码
                                        if (queryParam["AppVersionCode"].IsNotEmpty())
                                        {
                                                dp.Add("AppVersionCode", queryParam["AppVersionCode"].ToString(), DbType.String);
                                                sb.Append(" and AppVersionCode=@AppVersionCode ");
                                        }
                                        //UniApp平台版本GUID
                                        if (queryParam["VersionId"].IsNotEmpty())
                                        {
                                                dp.Add("VersionId", queryParam["VersionId"].ToString(), DbType.String);
                                                sb.Append(" and VersionId=@VersionId ");
                                        }
                                        //测试标记:0正在研发、1：已测试通过
                                        if (queryParam["TestMark"].IsNotEmpty())
                                        {
                                                // Like the other filters, the value is bound as
                                                // DbType.String using the token's string form.
                                                dp.Add("TestMark", queryParam["TestMark"].ToString(), DbType.String);
                                                sb.Append(" and TestMark=@TestMark ");
                                        }

                                }
                                // Both branches run the same SQL and parameters; only the paged
                                // overload receives the pagination object.
                                if (pagination == null)
                                {
                                        return this.BaseRepository("WSDBRead").FindList<CommonMainAppVersionEntity>(sb.ToString(), dp);
                                }
                                else
                                {
                                        return this.BaseRepository("WSDBRead").FindList<CommonMainAppVersionEntity>(sb.ToString(), dp, pagination);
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
                /// Reads one row by a parameterized key and returns the first match, or null if
                /// there is none. A null keyValue binds as SQL NULL, which the equality test does
                /// not match.
                /// </summary>
                public CommonMainAppVersionEntity GetEntity(string keyValue)
                {
                        try
                        {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("SELECT ");
                                sb.Append(this.fieldSql);
                                sb.Append(" FROM Common_MainAppVersion t(nolock) where 1=1 and AppVersionId=@keyValue ");
                                var dp = new DynamicParameters(new { });
                                dp.Add("keyValue", keyValue, DbType.String);
                                return this.BaseRepository("WSDBRead").FindList<CommonMainAppVersionEntity>(sb.ToString(), dp).FirstOrDefault();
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
                public void DeleteEntity(string keyValue)
                {
                        try
                        {
                                // Deletes through WSDataLink the rows whose AppVersionId equals
                                // keyValue.
                                this.BaseRepository("WSDataLink").Delete<CommonMainAppVersionEntity>(t => t.AppVersionId == keyValue);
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
                /// Resolves the APK reference before the write, so the stored ApkUrl is already the
                /// resolved value.
                /// </summary>
                public void SaveEntity(string keyValue, CommonMainAppVersionEntity entity)
                {
                        try
                        {
                                // ApkUrl is treated as a folder id. When BaseDb has an attachment
                                // with that F_FolderId, the field becomes its F_FilePath. Without
                                // a match the value is kept as given, so a path saved earlier
                                // survives a later edit unchanged.
                                if (entity.ApkUrl.IsNotEmpty())
                                {
                                        var folderId = entity.ApkUrl;
                                        var annexs = this.BaseRepository("BaseDb").FindEntity<Obmevex.Application.Base.SystemModule.AnnexesFileEntity>(a => a.F_FolderId == folderId);
                                        if (annexs != null)
                                        {
                                                entity.ApkUrl = annexs.F_FilePath;
                                        }
                                }
                                else
                                {
                                        // Null becomes an empty string, so the entity is written
                                        // with "" rather than null.
                                        entity.ApkUrl = "";
                                }

                                // Modify or Create has to run before Update or Insert, because
                                // they set the key and the timestamp the write uses.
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
