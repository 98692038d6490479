/*
 * Builds and runs the SQL for order-detail rows in Client_OrderThirdUnionDetail through the
 * repository named KFBaseDataLink. The constructor stores one column list. GetList and GetPageList
 * put it in front of a FROM clause, then QueryCondition appends an optional filter and returns the
 * matching parameters, so the SQL text and its parameters are built together and must stay in
 * step. Single-row reads, deletes and saves use the repository's entity methods instead, and
 * SaveEntity chooses insert or update from the key after calling the entity's Create or Modify.
 * Every public method converts non-ExceptionEx failures with ExceptionEx.ThrowServiceException.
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
    public class V1OrderThirdUnionDetailService : RepositoryFactory
    {
        #region 构造函数和属性

        // 查询字段
        private string fieldSql;
        public V1OrderThirdUnionDetailService()
        {
            // Columns are written with their property names under the alias t, and both list
            // queries depend on this list. A column added to the entity must be added here too, or
            // the list queries leave that property unset.
            fieldSql = @"
                t.OrderThirdUnionDetailId,
                t.OrderThirdUnionMainId,
                t.AppOrderDetailId,
                t.ProductId,
                t.ChannelId,
                t.CategoryName,
                t.CategorySonName,
                t.GoodsName,
                t.GoodsNo,
                t.Barcode,
                t.CoverPicture,
                t.DurationDay,
                t.Size,
                t.ProductTags,
                t.GoldTypeId,
                t.GoldTypeName,
                t.GoldWeight,
                t.GoldPriceUnit,
                t.GoldPriceUpdateTime,
                t.TotalWeight,
                t.Quantity,
                t.Loss,
                t.FeePriceMode,
                t.FeePrice,
                t.AddFeePriceMode,
                t.AddFeePrice,
                t.OtherPrice,
                t.GoodsSupplierPrice,
                t.GoodsSalePrice,
                t.CouponPrice,
                t.ParameterString,
                t.ParameterCustom,
                t.GoodsJson,
                t.StockJson,
                t.Note,
                t.LinkMark,
                t.LinkCode,
                t.PickingMark,
                t.PickingDate,
                t.ParamsMode,
                t.ParamsA,
                t.ParamsB,
                t.ParamsC,
                t.ParamsD,
                t.ParamsE,
                t.ParamsF,
                t.ParamsG,
                t.ParamsH,
                t.ParamsI,
                t.ParamsJ,
                t.ParamsK,
                t.ParamsL,
                t.ParamsM,
                t.ParamsN,
                t.ParamsO,
                t.ParamsP,
                t.ParamsQ,
                t.ParamsR,
                t.ParamsS,
                t.ParamsT,
                t.ParamsU,
                t.ParamsV,
                t.ParamsW,
                t.ParamsX,
                t.ParamsY,
                t.ParamsZ,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.ModifyDate
            ";
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 查询条件：OrderThirdUnionMainId 取一个订单的明细
        /// </summary>
        private DynamicParameters QueryCondition(string queryJson, StringBuilder strSql)
        {
            // queryJson is parsed here, before any SQL runs. QueryCondition is called inside the
            // callers' try blocks, so any exception from parsing is converted there like a
            // database failure.
            var queryParam = queryJson.ToJObject();
            var dp = new DynamicParameters(new { });
            // When IsNotEmpty is false for this key, no condition is added and the query covers
            // every detail row in the table.
            if (queryParam["OrderThirdUnionMainId"].IsNotEmpty())
            {
                // The value is bound as a parameter, not spliced into the SQL text. The name must
                // match @OrderThirdUnionMainId in the appended clause.
                dp.Add("OrderThirdUnionMainId", queryParam["OrderThirdUnionMainId"].ToString());
                // The leading AND works because callers have already written WHERE 1=1. Example:
                // {"OrderThirdUnionMainId":"M1"} makes the tail WHERE 1=1 AND
                // t.OrderThirdUnionMainId = @OrderThirdUnionMainId, with M1 bound.
                strSql.Append(" AND t.OrderThirdUnionMainId = @OrderThirdUnionMainId ");
            }
            return dp;
        }
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns>返回列表数据</returns>
        public IEnumerable<OrderThirdUnionDetailEntity> GetList(string queryJson)
        {
            try
            {
                // The SQL is the fixed column list plus the table name, with no ORDER BY; the
                // OrderThirdUnionMainId condition keeps to one order's detail rows.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Client_OrderThirdUnionDetail t WHERE 1=1 ");
                // Must run after WHERE 1=1 is in the builder, because it appends its condition to
                // this same StringBuilder.
                var dp = QueryCondition(queryJson, strSql);
                // The SQL text and parameters are handed over together, and the repository maps
                // each returned row to an entity.
                return this.BaseRepository("KFBaseDataLink").FindList<OrderThirdUnionDetailEntity>(strSql.ToString(), dp);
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
        public IEnumerable<OrderThirdUnionDetailEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The same SQL and condition as GetList are built; paging comes only from the
                // pagination argument.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Client_OrderThirdUnionDetail t WHERE 1=1 ");
                var dp = QueryCondition(queryJson, strSql);
                // Same filter as GetList. The only difference is that the pagination object is
                // passed to the repository.
                return this.BaseRepository("KFBaseDataLink").FindList<OrderThirdUnionDetailEntity>(strSql.ToString(), dp, pagination);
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
        public OrderThirdUnionDetailEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up through the entity's mapping rather than hand-written SQL, so
                // fieldSql plays no part here.
                return this.BaseRepository("KFBaseDataLink").FindEntity<OrderThirdUnionDetailEntity>(keyValue);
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
                // Rows are chosen by the lambda comparing OrderThirdUnionDetailId with keyValue.
                this.BaseRepository("KFBaseDataLink").Delete<OrderThirdUnionDetailEntity>(t => t.OrderThirdUnionDetailId == keyValue);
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
        public void SaveEntity(string keyValue, OrderThirdUnionDetailEntity entity)
        {
            try
            {
                // A null or empty keyValue means insert. Any other value means an update under
                // that key, even if the entity carries a different id, because Modify overwrites
                // it.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("KFBaseDataLink").Update(entity);

                }
                else
                {
                    // Create resets the key, CreateDate, quantity, prices and flags before the
                    // insert, so values the caller set on those members are not the ones stored.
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
        #endregion
    }
}
