/*
 * Reads and writes rows of the Client_CartStock_Shop table, which link a CartId to goods and
 * gold-weight details, over the "WSDataLink" connection. The list methods select a fixed column
 * list set in the constructor. Saves choose insert or update by the key argument and call the
 * entity's Create or Modify first. Errors that are not already ExceptionEx are wrapped with
 * ExceptionEx.ThrowServiceException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2024-11-06 11:36
    /// 描 述：购物车库存明细
    /// </summary>
    public class ClientCartStockShopService : RepositoryFactory
    {
        #region 构造函数和属性
        /// <summary>
        /// Column list for both list queries, built once per instance. Every name must be a column
        /// reachable through the t alias.
        /// </summary>
        string fieldSql;
        public ClientCartStockShopService()
        {
            fieldSql = @"
                t.CartStockId,
                t.CartId,
                t.GoodsId,
                t.GoodsNo,
                t.Barcode,
                t.GoldWeight,
                t.CreateDate
            ";
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CartStockEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_CartStock_Shop t ");
                // queryJson is not read and no WHERE clause is added, so every stock-detail row in
                // the table is returned.
                return this.BaseRepository("WSDataLink").FindList<CartStockEntity>(strSql.ToString());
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
        /// 获取GetPageList
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CartStockEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_CartStock_Shop t ");
                // The same unfiltered select as GetList; the repository applies the paging from
                // pagination.
                return this.BaseRepository("WSDataLink").FindList<CartStockEntity>(strSql.ToString(), pagination);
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
        /// 获取购物车库存明细
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CartStockEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up by key value alone.
                return this.BaseRepository("WSDataLink").FindEntity<CartStockEntity>(keyValue);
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
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Only rows whose CartStockId equals keyValue are removed.
                this.BaseRepository("WSDataLink").Delete<CartStockEntity>(t => t.CartStockId == keyValue);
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
        public void SaveEntity(string keyValue, CartStockEntity entity)
        {
            try
            {
                // A non-empty keyValue updates: Modify only copies keyValue into CartStockId and
                // stamps no modify date. Otherwise Create assigns a new GUID and CreateDate, and
                // the row is inserted.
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
