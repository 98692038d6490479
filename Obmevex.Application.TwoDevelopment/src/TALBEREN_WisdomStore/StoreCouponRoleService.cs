/*
 * Reads and writes Store_CouponRole rows, and every method here, reads included, goes through the
 * "WSDataLink" repository. Queries are built as SQL text from the fieldSql column list, and filter
 * values are bound as Dapper parameters. GetPageList turns each queryJson key that is present into
 * an AND clause after "where 1=1". SaveEntity calls the entity's Create or Modify, then inserts or
 * updates. Each method rethrows an ExceptionEx and passes other exceptions to
 * ExceptionEx.ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using System.Linq;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 1.1数据增删改查
    /// </summary>
    public class StoreCouponRoleService : RepositoryFactory
    {
        #region Sql
        /// <summary>
        /// Column list shared by GetList, GetPageList and GetEntity. The names must match
        /// CouponRoleEntity's properties for the mapping to fill them.
        /// </summary>
        private string fieldSql;

        public StoreCouponRoleService()
        {
            fieldSql = @"
                t.CouponRoleId,
                t.ActivityCenterId,
                t.CouponMainId,
                t.PriceAddIds,
                t.ProductCategoryIds,
                t.ConsumerTags,
                t.DistributionType,
                t.ConditionValue,
                t.ConditionSonValueA,
                t.ConditionSonValueB,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName
            ";
        }

        #endregion

        #region 获取数据
        /// <summary>
        /// 获取页面显示列表数据 仅供查询参数使用
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CouponRoleEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("SELECT ");
                builder.Append(fieldSql);
                // No WHERE clause and no parameters, so every row of the table is returned.
                builder.Append(" FROM Store_CouponRole t ");
                return this.BaseRepository("WSDataLink").FindList<CouponRoleEntity>(builder.ToString());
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
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CouponRoleEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                var dp = new DynamicParameters();
                builder.Append("SELECT ");
                builder.Append(fieldSql);
                // (nolock) reads without waiting on writers' locks and may see uncommitted rows;
                // "where 1=1" lets every filter begin with AND.
                builder.Append(" FROM Store_CouponRole t(nolock) where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CouponRoleId"].IsNotEmpty())
                    {
                        dp.Add("CouponRoleId", queryParam["CouponRoleId"].ToString());
                        builder.Append(" AND t.CouponRoleId=@CouponRoleId ");
                    }
                    if (queryParam["ActivityCenterId"].IsNotEmpty())
                    {
                        dp.Add("ActivityCenterId", queryParam["ActivityCenterId"].ToString());
                        builder.Append(" and t.ActivityCenterId=@ActivityCenterId ");
                    }
                    if (queryParam["CouponMainId"].IsNotEmpty())
                    {
                        dp.Add("CouponMainId", queryParam["CouponMainId"].ToString());
                        builder.Append(" and t.CouponMainId=@CouponMainId ");
                    }
                    if (queryParam["CouponMainIds"].IsNotEmpty())
                    {
                        // The ids are split on commas without trimming. "r1,r2" becomes two values
                        // that Dapper expands for the IN clause, while an id written after a space
                        // keeps that space.
                        var arr = queryParam["CouponMainIds"].ToString().Split(',').ToList();
                        dp.Add("CouponMainIds", arr);
                        builder.Append(" AND t.CouponMainId in @CouponMainIds ");
                    }
                    if (queryParam["DistributionType"].IsNotEmpty())
                    {
                        dp.Add("DistributionType", queryParam["DistributionType"].ToString());
                        builder.Append(" and t.DistributionType=@DistributionType ");
                    }
                    if (queryParam["ConditionValue"].IsNotEmpty())
                    {
                        // Substring match: a ConditionValue of "5" also matches stored values such
                        // as "50" or "15".
                        dp.Add("ConditionValue", "%" + queryParam["ConditionValue"].ToString() + "%");
                        builder.Append(" and t.ConditionValue like @ConditionValue ");
                    }
                }
                // A null pagination returns every match; otherwise FindList gets the Pagination
                // and returns one page.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<CouponRoleEntity>(builder.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDataLink").FindList<CouponRoleEntity>(builder.ToString(), dp, pagination);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CouponRoleEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("SELECT ");
                builder.Append(fieldSql);
                builder.Append(" FROM Store_CouponRole t(nolock) where 1=1 and CouponRoleId=@keyValue ");

                // FirstOrDefault turns an empty result into null.
                return this.BaseRepository("WSDataLink").FindList<CouponRoleEntity>(builder.ToString(), new { keyValue }).FirstOrDefault();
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
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Targets every row whose CouponRoleId equals keyValue.
                this.BaseRepository("WSDataLink").Delete<CouponRoleEntity>(t => t.CouponRoleId == keyValue);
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
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, CouponRoleEntity entity)
        {
            try
            {
                // With a null or empty keyValue, Create sets a GUID key and the creation time and
                // the row is inserted. Otherwise Modify stamps the key and the row with that key
                // is updated.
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
        #endregion 数据获取
    }
}
