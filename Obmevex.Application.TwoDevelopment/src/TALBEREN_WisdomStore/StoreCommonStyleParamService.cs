/*
 * Reads and writes Store_CommonStyleParam rows. List reads go through the "WSDBRead" connection,
 * while the single-row lookup, deletes and saves go through "WSDataLink". SaveEntity relies on
 * CommonStyleParamEntity.Create or Modify to set the key before Insert or Update. An ExceptionEx
 * is rethrown as it is; any other exception is wrapped by ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreCommonStyleParamService : RepositoryFactory
    {

        /// <summary>
        /// Column list shared by GetList and GetPageList. It is set in the constructor, with each
        /// column prefixed by the alias t.
        /// </summary>
        private string fieldSql;

        public StoreCommonStyleParamService()
        {
            fieldSql = @"
                t.ParamId,
                t.ParamName,
                t.DataCategory,
                t.ParamKey,
                t.ParamType,
                t.ParamValues,
                t.ParamDefault,
                t.Note,
                t.EnabledMark,
                t.DeleteMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName
            ";
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CommonStyleParamEntity> GetList(string queryJson)
        {
            // queryJson is never read. Every row is returned, whatever its EnabledMark or
            // DeleteMark.
            try
            {

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_CommonStyleParam t ");
                // No parameters are passed, because the SQL has no filters.
                return this.BaseRepository("WSDBRead").FindList<CommonStyleParamEntity>(strSql.ToString());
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

        public IEnumerable<CommonStyleParamEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_CommonStyleParam t ");
                // The repository applies the paging from pagination to the unfiltered statement.
                return this.BaseRepository("WSDBRead").FindList<CommonStyleParamEntity>(strSql.ToString(), pagination);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CommonStyleParamEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up by key, without fieldSql.
                return this.BaseRepository("WSDataLink").FindEntity<CommonStyleParamEntity>(keyValue);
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes the row whose ParamId equals keyValue.
                this.BaseRepository("WSDataLink").Delete<CommonStyleParamEntity>(t => t.ParamId == keyValue);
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
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CommonStyleParamEntity entity)
        {
            try
            {
                // A non-empty key means update. The counts returned by Update and Insert are
                // ignored, so this method does not report whether a row changed.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create supplies a new GUID key and the creator fields before the insert.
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
