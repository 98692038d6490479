/*
 * Forwards each call to one ClientV2AddPriceMainService held in a field and adds no logic of its
 * own. Its lookups take lists of id strings and return the service's sequences as they come back.
 * SaveBatch hands three lists to the service in a single call, and its bool result is returned
 * unchanged.
 */
using System;
using System.Collections.Generic;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Obmevex.DataBase.Sqlsugar.Model;
using Obmevex.DataBase.Sqlsugar;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class ClientV2AddPriceMainBLL
    {
        /// <summary>
        /// Created once per BLL instance, unlike the static service in CustomerMainBLL; every
        /// method below delegates to this one object.
        /// </summary>
        private ClientV2AddPriceMainService clientV2AddPriceMain = new ClientV2AddPriceMainService();

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="entity"></param>
        public bool InsertEntity(ClientV2AddPriceMainEntity entity)
        { 
           // Returns the service's result directly; the entity is not checked at this layer.
           return clientV2AddPriceMain.InsertEntity(entity);
        }

        #region 批量更新金价
        public IEnumerable<ClientV2AddPriceMain> GetClientV2AddPriceMains(List<string> CustomerIds) 
        {
            try
            {
                return clientV2AddPriceMain.GetClientV2AddPriceMains(CustomerIds);
            }
            catch (Exception ex)
            {
                // The caught exception object is rethrown as is, so callers see the service's own
                // exception type, not a wrapped one; the same holds for each catch below.
                throw ex;
            }
        }

        public IEnumerable<ClientV2AddPriceGolds> GetClientV2AddPriceGolds(List<string> ClientAddPriceIds) 
        {
            try
            {
                return clientV2AddPriceMain.GetClientV2AddPriceGolds(ClientAddPriceIds);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public IEnumerable<ClientAddPriceFees> GetClientAddPriceFees(List<string> ClientAddPriceGoldIds)
        {
            try
            {
                return clientV2AddPriceMain.GetClientAddPriceFees(ClientAddPriceGoldIds);
            }
            catch (Exception ex)
            {
                throw ex;
            }
                
        }

        public IEnumerable<ClientV2AddPriceSave> GetClientV2AddPriceSaves(List<string> AddPriceSaveIds)
        {
            try
            {
                return clientV2AddPriceMain.GetClientV2AddPriceSaves(AddPriceSaveIds);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The three lists go to the service in this order in one call, and the bool that comes
        /// back is the service's result.
        /// </summary>
        public bool SaveBatch(List<ClientV2AddPriceSave> clientV2AddPriceSaves, List<ClientV2AddPriceGolds> clientV2AddPriceGolds, List<ClientCustomerMain> clientCustomerMains)
        {
            try
            {
                return clientV2AddPriceMain.SaveBatch(clientV2AddPriceSaves,clientV2AddPriceGolds,clientCustomerMains);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Defaults apply when callers leave out arguments: EnabledMark 1, ShopGoldPriceV2SetMark 0
        /// and a null login-name list. All three are passed on unchanged.
        /// </summary>
        public IEnumerable<ClientCustomerMain> GetCustomerList(int EnabledMark = 1, int ShopGoldPriceV2SetMark=0 ,List<string> loginNames = null) 
        {
            try
            {
                return clientV2AddPriceMain.GetCustomerList(EnabledMark,ShopGoldPriceV2SetMark, loginNames);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #endregion

    }
}
