/*
 * Reads and writes rows of table Store_ClientOrderEntry through the repository named WSDataLink,
 * mapping them onto ClientOrderEntryEntity or ResOrderEntryModel. The constructor builds the
 * shared column list that GetList uses. GetPageList writes its own column list so it can rewrite
 * GoodsImg. Query methods build SQL with Dapper DynamicParameters from an optional JSON filter.
 * SaveEntity relies on the entity's Create or Modify to fill key and audit fields before the
 * insert or update. Errors that are not ExceptionEx are wrapped by
 * ExceptionEx.ThrowServiceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obmevex.Util;
using Obmevex.DataBase.Repository;
using Newtonsoft.Json.Linq;
using System.Linq.Expressions;
using Obmevex.Application.Organization;
using System.Data;
using Dapper;
using Newtonsoft.Json;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Cache.Base;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：订单明细表
    /// </summary>
    public class StoreClientOrderEntryService : RepositoryFactory
    {
        /// <summary>
        /// Column list with alias t, filled once in the constructor and read by GetList. A column
        /// added to ClientOrderEntryEntity must be added here and to the inline list in GetPageList
        /// before it is loaded.
        /// </summary>
        private string fieldSql;
        public StoreClientOrderEntryService()
        {
            fieldSql = @"
                t.OrderEntryId,
                t.OrderId,
                t.Barcode,
                t.InnerNumber,
                t.GoodsType,
                t.ScmEnCode,
                t.StockShelf,
                t.Title,
                t.Parameters,
                t.GoodsImg,
                t.GoodsNo,
                t.GoodsId,
                t.CustomizeMark,
                t.GoodsJson,
                t.StockJson,
                t.StockExpansionJson,
                t.CustomizeJson,
                t.EShopSkuId,
                t.GoldTypeId,
                t.GoldPrice,
                t.RecalculateGoldPrice,
                t.GoldWeight,
                t.DetectionGoldId,
                t.DetectionGoldName,
                t.DetectionGoldWeight,
                t.Fee,
                t.FeeType,
                t.AddFee,
                t.AddFeeType,
                t.Quantity,
                t.AccessoryFeePrice,
                t.OtherPriceAsName,
                t.OtherFeePrice,
                t.RatePrice,
                t.WorkFee,
                t.GoodsPrice,
                t.DiscountedPrice,
                t.CertificatePrice,
                t.CostPrice,
                t.SellPrice,
                t.TradePrice,
                t.CustomerSellCategory,
                t.CustomerFee,
                t.CustomerFeeType,
                t.CustomerAddFee,
                t.CustomerAddFeeType,
                t.CustomerSellPrice,
                t.PreOrderDeliveryMark,
                t.PreOrderPrice,
                t.PreOrderSize,
                t.PreOrderSizeUnit,
                t.PreFaceWidth,
                t.PreOrderGoldWeight,
                t.PreOrderGoldWeightStart,
                t.PreOrderGoldWeightEnd,
                t.PreOrderFactoryGoodsNo,
                t.PreOrderDays,
                t.SendOutMark,
                t.CertificateOutMark,
                t.ActivityId,
                t.ActivityTitle,
                t.DistributionMark,
                t.ReturnMark,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName,
                t.RecalculateTime,
                t.RecalculateUserId,
                t.RecalculateUserName
            ";
        }
        /// <summary>
        /// 获取订单明细表列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntryEntity> GetList(string queryJson)
        {
            try
            {
                // "where 1=1" lets each optional filter below be appended with a leading AND,
                // without tracking whether it is the first condition.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Store_ClientOrderEntry t where 1=1 ");
                var dp = new DynamicParameters(new { });
                // The filters in queryJson are applied; with no query every row is returned.
                if (queryJson.IsNotEmpty())
                {
                    JObject queryParam = queryJson.ToJObject();
                    // Each filter adds its value as a named parameter together with the matching
                    // clause, so the values never enter the SQL text itself.
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                    }
                    if (queryParam["OrderId"].IsNotEmpty())
                    {
                        dp.Add("OrderId", queryParam["OrderId"].ToString(), DbType.String);
                        strSql.Append(" and t.OrderId =@OrderId ");
                    }
                    if (queryParam["OrderIds"].IsNotEmpty())
                    {
                        // The comma list is split without trimming. For example, "A,B" gives
                        // ["A","B"], while "A, B" gives ["A"," B"]. Dapper expands the list
                        // parameter, so "in @OrderIds" becomes an IN over each item.
                        List<string> OrderIds = new List<string>(queryParam["OrderIds"].ToString().Split(','));
                        dp.Add("OrderIds", OrderIds);
                        strSql.Append(" and t.OrderId in @OrderIds ");
                    }
                }
                // Every method here uses the WSDataLink connection. The rows are mapped onto
                // ClientOrderEntryEntity by column name.
                return this.BaseRepository("WSDataLink").FindList<ClientOrderEntryEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                // Errors other than ExceptionEx are wrapped by the service-layer helper. An
                // ExceptionEx is rethrown above with its stack intact and is not wrapped again.
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }

        /// <summary>
        /// Loads the detail rows of several orders in one query. Only rows whose DeleteMark is 0 or
        /// NULL are kept, so any other mark value is skipped.
        /// </summary>
        public IEnumerable<ResOrderEntryModel> GetOrderEntryForOrderId(List<string> OrderIds)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                dp.Add("OrderIds", OrderIds);
                // with(NOLOCK) reads without taking shared locks, so rows from uncommitted
                // transactions can appear. select * maps every column of the table onto
                // ResOrderEntryModel by name.
                strSql.Append(@" select * from dbo.Store_ClientOrderEntry  with(NOLOCK) where ( DeleteMark=0 or DeleteMark is  null) and OrderId in @OrderIds ");
                return this.BaseRepository("WSDataLink").FindList<ResOrderEntryModel>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }
        /// <summary>
        /// 获取订单明细表列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientOrderEntryEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // GoodsImg is returned with a fixed address prefix prepended in SQL, so callers
                // get a full image location. In SQL Server, concatenating with a NULL GoodsImg
                // normally yields NULL.
                strSql.Append($@" SELECT  t.OrderEntryId, t.OrderId, t.Barcode, t.InnerNumber, t.GoodsType, t.ScmEnCode, t.StockShelf, t.Title, t.Parameters,'https://img.store.example/'+t.GoodsImg GoodsImg, t.GoodsNo, t.GoodsId, t.CustomizeMark, t.GoodsJson, t.StockJson, t.StockExpansionJson, t.CustomizeJson, t.EShopSkuId, t.GoldTypeId, t.GoldPrice, t.RecalculateGoldPrice, t.GoldWeight, t.DetectionGoldId, t.DetectionGoldName, t.DetectionGoldWeight, t.Fee, t.FeeType, t.AddFee, t.AddFeeType, t.Quantity, t.AccessoryFeePrice, t.OtherPriceAsName, t.OtherFeePrice, t.RatePrice, t.WorkFee, t.GoodsPrice, t.DiscountedPrice, t.CertificatePrice, t.CostPrice, t.SellPrice, t.TradePrice, t.CustomerSellCategory, t.CustomerFee, t.CustomerFeeType, t.CustomerAddFee, t.CustomerAddFeeType, t.CustomerSellPrice, t.PreOrderDeliveryMark, t.PreOrderPrice, t.PreOrderSize, t.PreOrderSizeUnit, t.PreFaceWidth, t.PreOrderGoldWeight, t.PreOrderGoldWeightStart, t.PreOrderGoldWeightEnd, t.PreOrderFactoryGoodsNo, t.PreOrderDays, t.SendOutMark, t.CertificateOutMark, t.ActivityId, t.ActivityTitle, t.DistributionMark, t.ReturnMark, t.EnabledMark, t.DeleteMark, t.SortCode, t.ModifyDate, t.ModifyUserId, t.ModifyUserName, t.RecalculateTime, t.RecalculateUserId, t.RecalculateUserName
                FROM Store_ClientOrderEntry t with(nolock) where 1=1 ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    JObject queryParam = queryJson.ToJObject();
                    // 客户ID
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                        strSql.Append(" AND t.CustomerId=@CustomerId ");
                    }
                    //  订单ID
                    if (queryParam["OrderId"].IsNotEmpty())
                    {
                        string OrderId = queryParam["OrderId"].ToString();
                        dp.Add("OrderId", OrderId, DbType.String);
                        strSql.Append(" and t.OrderId =@OrderId ");
                    }
                    // OrderId and OrderIds can both be given. Their clauses are joined with AND,
                    // so a row must match the single id and also appear in the list.
                    if (queryParam["OrderIds"].IsNotEmpty())
                    {
                        List<string> OrderIds =new List<string>( queryParam["OrderIds"].ToString().Split(','));
                        dp.Add("OrderIds", OrderIds);
                        strSql.Append(" and t.OrderId in @OrderIds ");
                    }
                }
                // With no pagination the whole filtered set is returned. Otherwise the repository
                // overload that takes pagination does the paging.
                if (pagination.IsEmpty())
                {
                  return  this.BaseRepository("WSDataLink").FindList<ClientOrderEntryEntity>(strSql.ToString(), dp);
                }
                else
                {
                    return  this.BaseRepository("WSDataLink").FindList<ClientOrderEntryEntity>(strSql.ToString(), dp, pagination);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }
        /// <summary>
        /// 获取订单明细表实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientOrderEntryEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks up a single row by the entity's key through the repository. No DeleteMark
                // filter is applied here.
                return this.BaseRepository("WSDataLink").FindEntity<ClientOrderEntryEntity>(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }
        /// <summary>
        /// 删除实体数据
        /// </summary> 
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The predicate matches only OrderEntryId, so DeleteMark and the other columns
                // play no part in choosing rows.
                this.BaseRepository("WSDataLink").Delete<ClientOrderEntryEntity>(t => t.OrderEntryId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体数据</param>
        public void SaveEntity(string keyValue, ClientOrderEntryEntity entity)
        {
            try
            {
                // A non-empty keyValue selects update. Modify sets OrderEntryId to keyValue and
                // stamps ModifyDate, ModifyUserId and ModifyUserName from LoginUserInfo.Get(). It
                // must run before Update so the key is in place.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<ClientOrderEntryEntity>(entity);
                }
                else
                {
                    // A null or empty keyValue selects insert. Create replaces any existing
                    // OrderEntryId with a new Guid and sets EnabledMark to 1, DeleteMark to 0 and
                    // SortCode to 99 before the row is written.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<ClientOrderEntryEntity>(entity);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }
    }
}
