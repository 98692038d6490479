/*
 * Data access for the Store_ActivityContent table, built on RepositoryFactory.BaseRepository.
 * Queries are assembled as SQL text from a column list fixed in the constructor. List and page
 * reads use the repository named "WSDBRead", while single-row reads, deletes and saves use
 * "WSDataLink". SaveEntity picks insert or update from the key, lets the entity stamp its own key
 * and audit fields, and fills a missing CodeNo before writing. Each method rethrows an ExceptionEx
 * as it is and hands any other exception to ExceptionEx.ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreActivityContentService : RepositoryFactory
    {
        /// <summary>
        /// Select list built once in the constructor and reused by both list queries. It uses the
        /// alias t, so every query that appends it must name the table as t.
        /// </summary>
        string fieldSql;

        public StoreActivityContentService()
        {
            fieldSql = @"
                t.ContentId,
                t.CodeNo,
                t.CategoryId,
                t.Title,
                t.CoverPicture,
                t.CoverWebPicture,
                t.ContentAPP,
                t.ContentAPPWeb,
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

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ActivityContentEntity> GetList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // No WHERE or ORDER BY is appended, so all rows come back in whatever order the
                // database yields.
                strSql.Append(" FROM Store_ActivityContent t ");

                return this.BaseRepository("WSDBRead").FindList<ActivityContentEntity>(strSql.ToString());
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
        /// 获取门店管理活动内容表分页列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ActivityContentEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActivityContent t ");

                // Same SQL as GetList; the repository applies the paging described by pagination.
                return this.BaseRepository("WSDBRead").FindList<ActivityContentEntity>(strSql.ToString(), pagination);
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
        /// 获取实体根据主键值
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public ActivityContentEntity GetEntity(string keyValue)
        {
            try
            {
                // The lookup by keyValue goes to "WSDataLink" rather than the "WSDBRead"
                // repository used for lists.
                return this.BaseRepository("WSDataLink").FindEntity<ActivityContentEntity>(keyValue);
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
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes rows whose ContentId equals keyValue through the repository. DeleteMark
                // is not set or consulted here.
                this.BaseRepository("WSDataLink").Delete<ActivityContentEntity>(t => t.ContentId == keyValue);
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
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ActivityContentEntity entity)
        {
            try
            {
                // A non-empty key means update; null or empty means insert. For example, keyValue
                // "" takes the insert branch, where Create assigns a fresh GUID.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify runs before Update so that the key and modify stamps are on the
                    // entity being written.
                    entity.Modify(keyValue);
                    // The CodeNo fallback runs on both branches, so an update posted without
                    // CodeNo is written with a newly generated value from Str.GenUniqueText.
                    if (entity.CodeNo.IsEmpty())
                    {
                        entity.CodeNo = Str.GenUniqueText();
                    }
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create must precede Insert because it supplies the primary key.
                    entity.Create();
                    if (entity.CodeNo.IsEmpty())
                    {
                        entity.CodeNo = Str.GenUniqueText();
                    }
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
