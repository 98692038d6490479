/*
 * Reads and writes WX_OrganizeInfo rows as OrganizeInfoEntity. Three query methods build SELECT
 * text from fieldSql and add an equality filter for APPMainId and OrganizeInfoId when the query
 * JSON supplies them. They run the query on the WSDBRead repository with a nolock hint, while key
 * lookup, delete and save use WSDataLink. SaveEntity relies on the entity's Create and Modify to
 * stamp keys and dates before writing. Each method rethrows ExceptionEx untouched and wraps any
 * other exception as a service exception.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2025-05-31 13:37
    /// 描 述：服务类:主体信息
    /// </summary>
    public class WXOrganizeInfoService : RepositoryFactory
    {
        #region 属性

        /// <summary>
        /// The column list is set once in the constructor and reused by all three queries. A column
        /// left out here is not selected, so it stays unset on the entities they return.
        /// </summary>
        private string fieldSql;

        public WXOrganizeInfoService()
        {
            fieldSql = @"
                t.OrganizeInfoId,
                t.APPMainId,
                t.CertificateType,
                t.CertificateNumber,
                t.CertificateAddress,
                t.CertificatePhoto,
                t.CreateDate,
                t.ModifyDate
            ";
        }
        #endregion

        #region 获取数据

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="queryJson">查询参数json</param>
        /// <returns></returns>
        public IEnumerable<OrganizeInfoEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The nolock hint reads without waiting on locks, so uncommitted changes can show
                // up. The where 1=1 lets each filter append " and ..." the same way.
                strSql.Append(" FROM WX_OrganizeInfo t with(nolock)  where 1=1 ");
                // The parameter set starts empty, and each name added below must match its @
                // placeholder.
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // Example: {"APPMainId":"a1"} adds "and t.APPMainId=@APPMainId" with one
                    // parameter whose value is a1. If queryJson fails IsNotEmpty, no filter is
                    // added and all rows come back.
                    if (queryParam["APPMainId"].IsNotEmpty())
                    {
                        dp.Add("APPMainId", queryParam["APPMainId"].ToString());
                        strSql.Append(" and t.APPMainId=@APPMainId ");
                    }
                    if (queryParam["OrganizeInfoId"].IsNotEmpty())
                    {
                        dp.Add("OrganizeInfoId", queryParam["OrganizeInfoId"].ToString());
                        strSql.Append(" and t.OrganizeInfoId=@OrganizeInfoId ");
                    }
                }
                // Filter values travel as bound parameters alongside the SQL text.
                return this.BaseRepository("WSDBRead").FindList<OrganizeInfoEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack of an ExceptionEx raised lower down.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Other exceptions are converted by ThrowServiceException, and the result is
                    // thrown.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数json</param>
        /// <returns></returns>
        public IEnumerable<OrganizeInfoEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM WX_OrganizeInfo t with(nolock)  where 1=1 ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["APPMainId"].IsNotEmpty())
                    {
                        dp.Add("APPMainId", queryParam["APPMainId"].ToString());
                        strSql.Append(" and t.APPMainId=@APPMainId ");
                    }
                    if (queryParam["OrganizeInfoId"].IsNotEmpty())
                    {
                        dp.Add("OrganizeInfoId", queryParam["OrganizeInfoId"].ToString());
                        strSql.Append(" and t.OrganizeInfoId=@OrganizeInfoId ");
                    }
                }
                // Without pagination the whole filtered list is returned. With it, the paging
                // overload of FindList receives the same SQL and parameters.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<OrganizeInfoEntity>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<OrganizeInfoEntity>(strSql.ToString(), dp, pagination);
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
        /// 实体
        /// </summary>
        /// <param name="queryJson">查询参数json</param>
        /// <returns></returns>
        public OrganizeInfoEntity GetEntityByQuery(string queryJson)
        {
            try
            {
                // Builds the same filtered query as GetList but keeps only one row of the result.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM WX_OrganizeInfo t with(nolock)  where 1=1 ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["APPMainId"].IsNotEmpty())
                    {
                        dp.Add("APPMainId", queryParam["APPMainId"].ToString());
                        strSql.Append(" and t.APPMainId=@APPMainId ");
                    }
                    if (queryParam["OrganizeInfoId"].IsNotEmpty())
                    {
                        dp.Add("OrganizeInfoId", queryParam["OrganizeInfoId"].ToString());
                        strSql.Append(" and t.OrganizeInfoId=@OrganizeInfoId ");
                    }
                }
                // All matches are fetched and then narrowed in memory. With no order by, which row
                // comes first when several match is not fixed.
                var list = this.BaseRepository("WSDBRead").FindList<OrganizeInfoEntity>(strSql.ToString(), dp);
                // Null when nothing matches.
                return list.FirstOrDefault();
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
        /// 实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public OrganizeInfoEntity GetEntity(string keyValue)
        {
            try
            {
                // Key lookup runs on WSDataLink rather than on the read repository the queries
                // use.
                return this.BaseRepository("WSDataLink").FindEntity<OrganizeInfoEntity>(keyValue);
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
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes rows whose OrganizeInfoId equals keyValue.
                this.BaseRepository("WSDataLink").Delete<OrganizeInfoEntity>(t => t.OrganizeInfoId == keyValue);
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
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体对象</param>
        public void SaveEntity(string keyValue, OrganizeInfoEntity entity)
        {
            try
            {
                // A null or empty keyValue means a new row; any other value updates that row.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify sets OrganizeInfoId to keyValue and ModifyDate to now before Update
                    // writes the entity.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create replaces any caller-set OrganizeInfoId with a new GUID and sets
                    // CreateDate before Insert.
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
