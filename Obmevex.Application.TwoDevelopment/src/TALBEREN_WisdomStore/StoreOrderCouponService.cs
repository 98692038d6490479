/*
 * Reads and writes order-coupon records in Store_OrderCoupon on the WSDataLink connection. The
 * list queries and the single-row lookup build SQL from a shared column list, while deletion uses
 * the repository's expression delete. SaveEntity picks insert or update from the key and relies on
 * OrderCouponEntity.Create and Modify to set the key and creation time. Every method rethrows
 * ExceptionEx unchanged and wraps other exceptions with ExceptionEx.ThrowServiceException.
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
    /// 日 期：2023-09-27 16:40
    /// 描 述：服务类
    /// </summary>
    public class StoreOrderCouponService : RepositoryFactory
    {
        /// <summary>
        /// Columns selected by every query here. The names carry the t prefix, so each query must
        /// alias the table as t.
        /// </summary>
        string fieldSql;
        public StoreOrderCouponService()
        {
            fieldSql = @"
                t.OrderCouponId,
                t.OrderId,
                t.CouponId,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName
            ";
        }
        #region 获取数据
        /// <summary>
        /// 获取订单优惠券使用记录列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<OrderCouponEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Selects the shared columns with the table aliased as t. No lock hint is applied
                // here, unlike in GetEntity.
                strSql.Append(" FROM Store_OrderCoupon t ");

                return this.BaseRepository("WSDataLink").FindList<OrderCouponEntity>(strSql.ToString());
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
        /// 获取订单优惠券使用记录列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<OrderCouponEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_OrderCoupon t ");

                // The same select is passed with pagination to the repository, which applies the
                // paging.
                return this.BaseRepository("WSDataLink").FindList<OrderCouponEntity>(strSql.ToString(), pagination);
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
        /// 获取订单优惠券使用记录实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public OrderCouponEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Builds the lookup as SQL text. A null keyValue becomes an empty string and each
                // single quote is doubled, so ab'c is matched as 'ab''c'. The nolock hint reads
                // without shared locks.
                strSql.Append(" FROM Store_OrderCoupon t(nolock) where 1=1 and OrderCouponId='" + (keyValue ?? "").Replace("'", "''") + "' ");

               // FirstOrDefault returns the first mapped row, or null when none match, so callers
               // must handle a missing record.
               return  this.BaseRepository("WSDataLink").FindList<OrderCouponEntity>(strSql.ToString()).FirstOrDefault();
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
        /// 删除订单优惠券使用记录
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes by matching OrderCouponId to keyValue through the repository's
                // expression-based delete.
                this.BaseRepository("WSDataLink").Delete<OrderCouponEntity>(t=>t.OrderCouponId==keyValue);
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
        /// 保存订单优惠券使用记录
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, OrderCouponEntity entity)
        {
            try
            {
                // A non-empty keyValue goes to Modify, which only sets OrderCouponId, and then to
                // Update. Otherwise Create assigns a new GUID and CreateDate before Insert.
                // Neither path sets CreateUserId or CreateUserName, so they hold whatever the
                // caller put in the entity.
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
