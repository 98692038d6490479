/*
 * Declares the contract for ClientSaleRateEntity records. It covers string-key CRUD, JSON-filter
 * and expression-filter queries, a combined save together with add-fee entities, and lookups by a
 * customer id and integer category and price-mode values.
 */
using System;
using Obmevex.Util;
using System.Collections.Generic;
using System.Linq.Expressions;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 租户客户出售费率
    /// </summary>
    public interface StoreClientSaleRateIBLL
    {
   
        IEnumerable<ClientSaleRateEntity> GetList(string queryJson);
  
        IEnumerable<ClientSaleRateEntity> GetPageList(Pagination pagination, string queryJson);

        ClientSaleRateEntity GetEntity(string keyValue);

        IEnumerable<ClientSaleRateEntity> GetEntitysByField(Expression<Func<ClientSaleRateEntity, bool>> expression);

        IEnumerable<ResClientSaleRate> GetResClientSaleRate(string queryJson);

        void DeleteEntity(string keyValue);

        void SaveEntity(string keyValue, ClientSaleRateEntity entity);

        /// <summary>
        /// Saves one rate entity together with a list of ClientSaleRateAddFeeEntity items in a
        /// single call.
        /// </summary>
        void SaveSaleRateModel(ClientSaleRateEntity saleRateEntity, List<ClientSaleRateAddFeeEntity> saleRateAddFees);

        IEnumerable<ClientSaleRateEntity> GetMailSaleRateList(string CustomerId, int CategoryId, int UnitGoldPriceMode);

        /// <summary>
        /// Takes the same three arguments as GetMailSaleRateList plus a gold type fee id and a rate
        /// type, and returns one entity instead of a list.
        /// </summary>
        ClientSaleRateEntity GetSaleRateModel(string CustomerId, int CategoryId, int UnitGoldPriceMode, string GoldTypeFeeId, int SaleRateType);
    }
}
