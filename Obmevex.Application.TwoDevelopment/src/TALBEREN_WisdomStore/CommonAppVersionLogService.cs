/*
 * Runs the reads and writes for Common_AppVersionLog through repositories obtained from
 * RepositoryFactory. The list queries build SQL from the column list fixed in the constructor and
 * read through WSDBRead. The single-row lookup and all writes go through WSDataLink. SaveEntity
 * chooses insert or update by whether a key is given and lets the entity stamp itself first. Each
 * method rethrows ExceptionEx as is and wraps any other exception with
 * ExceptionEx.ThrowServiceException.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
        /// <summary>
        /// The string passed to the inherited BaseRepository selects which repository each call
        /// uses.
        /// </summary>
        public class CommonAppVersionLogService : RepositoryFactory
        {
                /// <summary>
                /// 用于显示的字段
                /// </summary>
                string fieldSql;
                /// <summary>
                /// 无参构造
                /// </summary>
                public CommonAppVersionLogService()
                {
                        // Only the two list queries use this list. A property left out here comes
                        // back unset from them, while GetEntity, which does not use this list, is
                        // unaffected.
                        this.fieldSql = @"
                t.AppVersionLogId,
                t.CategoryId,
                t.MainMark,
                t.AppVersionId,
                t.ExpandAppVersionIds,
                t.AppVersionCode,
                t.UniVersionId,
                t.UniVersionCode,
                t.UniUpdateMsg,
                t.UniTestMark,
                t.UniFileUrl,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserNmae
            ";
                }
                #region 获取数据
                /// <summary>
                /// Selects every row with no WHERE clause and no parameters.
                /// </summary>
                public IEnumerable<CommonAppVersionLogEntity> GetList(string queryJson)
                {
                        try
                        {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("SELECT ");
                                sb.Append(this.fieldSql);
                                sb.Append(" FROM Common_AppVersionLog t ");
                                return this.BaseRepository("WSDBRead").FindList<CommonAppVersionLogEntity>(sb.ToString());
                        }
                        catch (Exception ex)
                        {
                                // An ExceptionEx passes through with its stack; any other error is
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
                /// <summary>
                /// Builds the same unfiltered SELECT as GetList and lets the paged FindList
                /// overload apply the pagination.
                /// </summary>
                public IEnumerable<CommonAppVersionLogEntity> GetPageList(Pagination pagination, string queryJson)
                {
                        try
                        {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("SELECT ");
                                sb.Append(this.fieldSql);
                                sb.Append(" FROM Common_AppVersionLog t ");
                                return this.BaseRepository("WSDBRead").FindList<CommonAppVersionLogEntity>(sb.ToString(), pagination);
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
                public CommonAppVersionLogEntity GetEntity(string keyValue)
                {
                        try
                        {
                                // Looks the row up with the repository's FindEntity by keyValue
                                // instead of hand-written SQL, so fieldSql is not involved and the
                                // read goes through WSDataLink.
                                return this.BaseRepository("WSDataLink").FindEntity<CommonAppVersionLogEntity>(keyValue);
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
                /// Deletes through WSDataLink the rows whose AppVersionLogId equals keyValue.
                /// </summary>
                public void DeleteEntity(string keyValue)
                {
                        try
                        {
                                this.BaseRepository("WSDataLink").Delete<CommonAppVersionLogEntity>(t => t.AppVersionLogId == keyValue);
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
                public void SaveEntity(string keyValue, CommonAppVersionLogEntity entity)
                {
                        try
                        {
                                // A non-empty keyValue means edit: Modify copies it into
                                // AppVersionLogId and Update follows. Otherwise Create sets
                                // CreateDate and CreateUserId and Insert follows. For example,
                                // SaveEntity("", e) inserts e stamped with the current time and
                                // user.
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
