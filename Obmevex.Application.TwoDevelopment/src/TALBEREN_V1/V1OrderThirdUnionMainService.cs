/*
 * Runs reads and writes for order headers in Client_OrderThirdUnionMain through the KFBaseDataLink
 * repository, and also creates a whole order with its detail lines. The list queries join the
 * stored column list to a fixed FROM clause with no filter, so they cover every header row.
 * Single-row reads, deletes and saves use the repository's entity methods. CreateOrderEntity
 * inserts the header and then the detail list inside one TransactionScope, writing the details
 * only when the header insert returns more than 0. The CRUD methods convert non-ExceptionEx
 * failures with ExceptionEx.ThrowServiceException, while CreateOrderEntity lets exceptions
 * propagate.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    /// <summary>
    /// 描 述：订单容器类
    /// </summary>
    public class V1OrderThirdUnionMainService : RepositoryFactory
    {
        #region 构造函数和属性

        // 查询字段
        private string fieldSql;
        public V1OrderThirdUnionMainService()
        {
            // Columns are listed by the header entity's property names under the alias t. A new
            // column must be listed here before GetList and GetPageList return it.
            fieldSql = @"
                t.OrderThirdUnionMainId,
                t.AppId,
                t.OrderNo,
                t.AppOrderId,
                t.AppOrderNo,
                t.ClientId,
                t.ClientName,
                t.StatusMark,
                t.PickingMark,
                t.ExpressCategory,
                t.ExpressMark,
                t.ExpressNo,
                t.ExpressFee,
                t.AcceptName,
                t.AcceptMobile,
                t.AcceptArea,
                t.AcceptAddress,
                t.Message,
                t.OrderNote,
                t.TotalQuantity,
                t.TotalGoodsPrice,
                t.TotalCouponPrice,
                t.TotalGoodsSupplierPrice,
                t.TotalGoodsSalePrice,
                t.Tags,
                t.ArrivalDate,
                t.EnablesMark,
                t.DeleteMark,
                t.SortCode,
                t.PrintNums,
                t.PrintDate,
                t.ErpSyncMark,
                t.ErpSyncNo,
                t.ErpSyncDate,
                t.CreateDate,
                t.ConfirmDate,
                t.PickingDate,
                t.DeliveryDate,
                t.CompleteDate,
                t.DeleteDate,
                t.ModifyDate,
                t.ComeFrom,
                t.OrderPerson,
                t.KFConfirmMark,
                t.KFConfirmDate,
                t.KFPickingDate
            ";
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns>返回列表数据</returns>
        public IEnumerable<OrderThirdUnionMainEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                // There is no WHERE clause and no parameter, so every header row comes back,
                // including rows whose DeleteMark is set.
                strSql.Append(" FROM Client_OrderThirdUnionMain t ");
                return this.BaseRepository("KFBaseDataLink").FindList<OrderThirdUnionMainEntity>(strSql.ToString());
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
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns>返回分页列表</returns>
        public IEnumerable<OrderThirdUnionMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Client_OrderThirdUnionMain t ");
                
                // Only the pagination object limits the result, since the SQL itself selects the
                // full table.
                return this.BaseRepository("KFBaseDataLink").FindList<OrderThirdUnionMainEntity>(strSql.ToString(), pagination);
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
        /// <returns>返回实体</returns>
        public OrderThirdUnionMainEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up by primary key through the repository's entity mapping, without
                // fieldSql.
                return this.BaseRepository("KFBaseDataLink").FindEntity<OrderThirdUnionMainEntity>(keyValue);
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
                // Only the header row is deleted, and no statement here removes its detail rows.
                this.BaseRepository("KFBaseDataLink").Delete<OrderThirdUnionMainEntity>(t => t.OrderThirdUnionMainId == keyValue);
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
        public void SaveEntity(string keyValue, OrderThirdUnionMainEntity entity)
        {
            try
            {
                // A null or empty keyValue inserts a new header. Any other value calls the
                // entity's Modify with that key and then updates.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("KFBaseDataLink").Update(entity);

                }
                else
                {
                    entity.Create();
                    this.BaseRepository("KFBaseDataLink").Insert(entity);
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
        /// 创建订单
        /// </summary>
        /// <param name="mainOrder"></param>
        /// <param name="detailsOrder"></param>
        /// <returns></returns>
        public int CreateOrderEntity(OrderThirdUnionMainEntity mainOrder, List<OrderThirdUnionDetailEntity> detailsOrder)
        {
            // Holds the header insert result, which is returned after the transaction scope has
            // ended.
            int i;
            // The scope is an ambient transaction. If the block is left before Complete, for
            // example because either Insert throws, disposing the scope rolls back the work
            // enlisted in it.
            using (System.Transactions.TransactionScope scope = new System.Transactions.TransactionScope())
            {
            // Both the header and the details are inserted exactly as given. Create is not called
            // on mainOrder or on any detail here, so the caller must already have set keys, dates
            // and defaults.
            i= this.BaseRepository("KFBaseDataLink").Insert(mainOrder);
            // A result of 0 or less skips the detail insert. The scope is still completed, and
            // that value is returned.
            if (i > 0)
            {
                // The whole list goes to a single Insert call, and its return value is not read.
                this.BaseRepository("KFBaseDataLink").Insert(detailsOrder);
            }
                // Complete must be the last step inside the using block. Without it, disposal
                // rolls the transaction back.
                scope.Complete();
            }
            return i;
        }
        #endregion
    }
}
