/*
 * Reads and writes coupon rows in Store_Coupon on the WSDataLink connection. The two list queries
 * assemble SQL text from a shared column list plus optional filters read from a JSON string. The
 * single-row, delete and save paths use the repository's typed methods, and SaveEntity chooses
 * insert or update from whether a key was given. The two batch methods wrap a pair of writes in
 * one transaction: SaveBatch inserts coupon logs before coupons, and UseCoupons updates coupons
 * before inserting order-coupon links. Both roll back and rethrow on any exception, while the
 * other methods rethrow ExceptionEx unchanged and wrap anything else as a service exception.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2023-09-27 16:40
    /// 描 述：服务类
    /// </summary>
    public class StoreCouponService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by both list queries and set once in the constructor. Every name is
        /// prefixed with t, so any query using it must alias the table as t.
        /// </summary>
        string fieldSql;
        public StoreCouponService()
        {
            fieldSql = @"
                t.CouponId,
                t.ConsumerMainId,
                t.CouponConfigId,
                t.CouponLogId,
                t.DiscountType,
                t.CouponNo,
                t.Amount,
                t.Status,
                t.UseMark,
                t.EnabledMark,
                t.DeleteMark,
                t.ExpirationMark,
                t.ExpirationDate,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate
            ";
        }
        #region 获取数据
        /// <summary>
        /// 获取优惠券列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CouponEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The nolock hint reads without taking shared locks, so results may include rows
                // from uncommitted transactions. The where 1=1 lets each optional filter below
                // begin with AND, whichever filters apply.
                strSql.Append(" FROM Store_Coupon t(nolock) where 1=1 ");
                // When IsNotEmpty is false for queryJson, no filters are added and the query
                // returns every coupon row.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // Each key is optional. A missing key yields a null token and its filter is
                    // skipped. String values go inside quotes with each single quote doubled, so
                    // ab'c becomes 'ab''c' and is matched as one literal.
                    if (queryParam["CouponId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.CouponId='" + queryParam["CouponId"].ToString().Replace("'", "''") + "' ");
                    }
                    if (queryParam["ConsumerMainId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.ConsumerMainId='" + queryParam["ConsumerMainId"].ToString().Replace("'", "''") + "' ");
                    }
                    if (queryParam["CouponConfigId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.CouponConfigId='" + queryParam["CouponConfigId"].ToString().Replace("'", "''") + "' ");
                    }
                    if (queryParam["CouponConfigIds"].IsNotEmpty())
                    {
                        // CouponConfigIds is one comma-separated string. For example, a,b becomes
                        // the two ids a and b, each with quotes doubled, before Str.GetWhereIds
                        // turns the list into the text of the IN clause.
                        List<string> couponConfigIds = queryParam["CouponConfigIds"].ToString().Split(',').Select(id => id.Replace("'", "''")).ToList();
                        strSql.Append(" AND t.CouponConfigId in (" + Str.GetWhereIds(couponConfigIds) + ") ");
                    }
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        // Flag values are converted with ToInt and written unquoted as numbers, so
                        // an EnabledMark of 1 or "1" both give t.EnabledMark=1.
                        strSql.Append(" AND t.EnabledMark=" + queryParam["EnabledMark"].ToString().ToInt() + " ");
                    }
                    if (!queryParam["UseMark"].IsEmpty())
                    {
                        strSql.Append(" AND t.UseMark=" + queryParam["UseMark"].ToString().ToInt() + " ");
                    }
                    // Only an ExpirationMark equal to 1 adds a filter; other values add none. The
                    // clause keeps coupons flagged as expired and also those whose date falls
                    // before one minute from now, so a coupon expiring 30 seconds from now already
                    // counts.
                    if (!queryParam["ExpirationMark"].IsEmpty() && queryParam["ExpirationMark"].ToString().ToInt() == 1)
                    {
                        strSql.Append(" AND (t.ExpirationDate <DATEADD(MINUTE,1,GETDATE()) or t.ExpirationMark=1 ) ");
                    }
                }

                // The assembled SQL runs on the WSDataLink connection, and the rows are mapped to
                // CouponEntity.
                return this.BaseRepository("WSDataLink").FindList<CouponEntity>(strSql.ToString());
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
        /// 获取优惠券列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CouponEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Uses the same base query as GetList, with the nolock hint placed before the
                // alias. This method also accepts CouponIds and ConsumerMainIds lists but has no
                // ExpirationMark filter.
                strSql.Append(" FROM Store_Coupon(nolock)t where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CouponId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.CouponId='" + queryParam["CouponId"].ToString().Replace("'", "''") + "' ");
                    }
                    // A list filter and its single-value counterpart, such as ConsumerMainIds and
                    // ConsumerMainId, can both be supplied. Both clauses are then joined with AND,
                    // so a row must satisfy each.
                    if (queryParam["CouponIds"].IsNotEmpty())
                    {
                        List<string> csPrintTaskIds = queryParam["CouponIds"].ToString().Split(',').Select(id => id.Replace("'", "''")).ToList();
                        strSql.Append(" and t.CouponId in (" + Str.GetWhereIds(csPrintTaskIds) + ") ");
                    }
                    if (queryParam["ConsumerMainIds"].IsNotEmpty())
                    {
                        List<string> consumerMainIds = queryParam["ConsumerMainIds"].ToString().Split(',').Select(id => id.Replace("'", "''")).ToList();
                        strSql.Append(" and t.ConsumerMainId in (" + Str.GetWhereIds(consumerMainIds) + ") ");
                    }
                    if (queryParam["ConsumerMainId"].IsNotEmpty())
                    {
                        strSql.Append(" AND t.ConsumerMainId='" + queryParam["ConsumerMainId"].ToString().Replace("'", "''") + "' ");
                    }
                    if (!queryParam["UseMark"].IsEmpty())
                    {
                        strSql.Append(" AND t.UseMark=" + queryParam["UseMark"].ToString().ToInt() + " ");
                    }
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        strSql.Append(" AND t.EnabledMark=" + queryParam["EnabledMark"].ToString().ToInt() + " ");
                    }
                    if (queryParam["CouponConfigId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.CouponConfigId='" + queryParam["CouponConfigId"].ToString().Replace("'", "''") + "' ");
                    }
                    if (queryParam["CouponConfigIds"].IsNotEmpty())
                    {
                        List<string> couponConfigIds = queryParam["CouponConfigIds"].ToString().Split(',').Select(id => id.Replace("'", "''")).ToList();
                        strSql.Append(" AND t.CouponConfigId in (" + Str.GetWhereIds(couponConfigIds) + ") ");
                    }

                }
                // A null pagination runs the query unpaged. Otherwise the repository pages the
                // same SQL using the pagination settings.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<CouponEntity>(strSql.ToString());
                }
                else
                {
                    return this.BaseRepository("WSDataLink").FindList<CouponEntity>(strSql.ToString(), pagination);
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
        /// 获取优惠券实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CouponEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up by its key through the repository, without the hand-built
                // column list.
                return this.BaseRepository("WSDataLink").FindEntity<CouponEntity>(keyValue);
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
        /// 删除优惠券
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes by matching CouponId against keyValue through the repository's
                // expression-based delete.
                this.BaseRepository("WSDataLink").Delete<CouponEntity>(t=>t.CouponId==keyValue);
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
        /// 保存优惠券
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CouponEntity entity)
        {
            try
            {
                // A null or empty keyValue means a new coupon, so Create runs before Insert.
                // Otherwise Modify receives the key before Update, so the update targets that row.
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
        /// <summary>
        /// 批量添加优惠券
        /// </summary>
        public void SaveBatch(List<CouponLogEntity> couponLogEntities, List<CouponEntity> couponEntities)
        {
            // The transaction is opened on a repository from a new RepositoryFactory, and both
            // inserts below go through that same object.
            var couponLogEntitiesBatch = new Obmevex.DataBase.Repository.RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // Logs are inserted before coupons. When IsNotEmptyList is false an insert is
                // skipped, but SaveChanges and Commit still run, so two empty lists commit an
                // empty transaction.
                if (couponLogEntities.IsNotEmptyList())
                {
                    couponLogEntitiesBatch.Insert(couponLogEntities);
                }
                // SaveChanges sits between the two inserts inside the open transaction. Commit
                // below makes both writes final together.
                couponLogEntitiesBatch.SaveChanges();

                if (couponEntities.IsNotEmptyList())
                {
                    couponLogEntitiesBatch.Insert(couponEntities);
                }
                couponLogEntitiesBatch.Commit();
            }
            catch (Exception ex)
            {
                // Any failure in the inserts, SaveChanges or Commit rolls the transaction back.
                // The original exception is then rethrown without ExceptionEx wrapping.
                couponLogEntitiesBatch.Rollback();
                throw ex;
            }
        }
        /// <summary>
        /// 批量使用优惠券
        /// </summary>
        public void UseCoupons(List<CouponEntity> couponEntities, List<OrderCouponEntity> orderCouponEntities)
        {
            // Follows the same transaction pattern as SaveBatch. Coupons are updated first, then
            // the order-coupon rows linking them to orders are inserted, and both commit together.
            var couponrepository = new Obmevex.DataBase.Repository.RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                if (couponEntities.IsNotEmptyList())
                {
                    couponrepository.Update(couponEntities);
                }
                couponrepository.SaveChanges();

                if (orderCouponEntities.IsNotEmptyList())
                {
                    couponrepository.Insert(orderCouponEntities);
                }
                couponrepository.Commit();
            }
            catch (Exception ex)
            {
                couponrepository.Rollback();
                // The failure message is logged under the UseCoupons tag after the rollback and
                // before the exception is rethrown.
                Utils.Info("UseCoupons", ex.Message);
                throw ex;
            }
        }
        #endregion

    }
}
