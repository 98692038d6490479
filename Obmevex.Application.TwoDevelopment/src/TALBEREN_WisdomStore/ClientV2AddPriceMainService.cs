/*
 * Reads the V2 price-markup tables through SqlSugar on the WSDBRead connection and writes them
 * back in one batch. Each getter takes a list of ids and returns the rows whose key is in it:
 * markup mains by CustomerId, golds by ClientAddPriceId, fees by ClientAddPriceGoldId and saves by
 * AddPriceSaveId. GetCustomerList selects customers by their enabled and V2 price marks. SaveBatch
 * inserts saves and golds with their navigation children and updates customers between one begin
 * and commit. Every method except InsertEntity and SaveBatch rethrows ExceptionEx unchanged and
 * wraps any other exception with ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.DataBase.Sqlsugar;
using Obmevex.DataBase.Sqlsugar.Model;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 功能：客户端V2加价方案接口服务底层
    /// 日期：2023/2/24
    /// </summary>
    public class ClientV2AddPriceMainService : RepositoryFactory
    {
        private string fieldSql;
        public ClientV2AddPriceMainService()
        {
            fieldSql = @"";

        }


        #region Sqlsugar

        /// <summary>
        /// 获取加价规则列表
        /// </summary>
        /// <param name="CustomerIds"></param>
        /// <returns></returns>
        public IEnumerable<ClientV2AddPriceMain> GetClientV2AddPriceMains(List<string> CustomerIds)
        {
            try
            {
                // Opens a scope on the connection configured as WSDBRead. Contains over the id
                // list becomes an IN filter, so one query returns the rows for all the given
                // customers.
                var Db = SqlSugarDb.Db.GetConnectionScope("WSDBRead");
                return Db.Queryable<ClientV2AddPriceMain>()
                    .Where(t => CustomerIds.Contains(t.CustomerId))
                    .ToList();
            }
            catch (Exception ex)
            {
                // ExceptionEx instances pass through with their original stack, and anything else
                // is wrapped once as a service exception, so upper layers see one exception type.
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
        /// 贵金属加价
        /// </summary>
        /// <param name="ClientAddPriceIds"></param>
        /// <returns></returns>
        public IEnumerable<ClientV2AddPriceGolds> GetClientV2AddPriceGolds(List<string> ClientAddPriceIds)
        {
            try
            {
                var Db = SqlSugarDb.Db.GetConnectionScope("WSDBRead");
                // Same read pattern as GetClientV2AddPriceMains, keyed on ClientAddPriceId.
                return Db.Queryable<ClientV2AddPriceGolds>()
                    .Where(t => ClientAddPriceIds.Contains(t.ClientAddPriceId))
                    .ToList();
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
        /// 客户端V2加价方案附加费用
        /// </summary>
        /// <param name="ClientAddPriceGoldIds"></param>
        /// <returns></returns>
        public IEnumerable<ClientAddPriceFees> GetClientAddPriceFees(List<string> ClientAddPriceGoldIds)
        {
            try
            {
                var Db = SqlSugarDb.Db.GetConnectionScope("WSDBRead");
                // Fee rows are matched on the id of their parent gold row, ClientAddPriceGoldId.
                return Db.Queryable<ClientAddPriceFees>()
                    .Where(t => ClientAddPriceGoldIds.Contains(t.ClientAddPriceGoldId))
                    .ToList();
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
        /// 客户端价格方案
        /// </summary>
        /// <param name="AddPriceSaveIds"></param>
        /// <returns></returns>
        public IEnumerable<ClientV2AddPriceSave> GetClientV2AddPriceSaves(List<string> AddPriceSaveIds)
        {
            try
            {
                var Db = SqlSugarDb.Db.GetConnectionScope("WSDBRead");
                // Same read pattern, keyed on the save's own AddPriceSaveId.
                return Db.Queryable<ClientV2AddPriceSave>()
                    .Where(t => AddPriceSaveIds.Contains(t.AddPriceSaveId))
                    .ToList();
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
        /// 获取客户列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ClientCustomerMain> GetCustomerList(int EnabledMark = 1, int ShopGoldPriceV2SetMark = 0, List<string> loginNames = null)
        {
            try
            {
                var Db = SqlSugarDb.Db.GetConnectionScope("WSDBRead");
                // EnabledMark must match exactly, while ShopGoldPriceV2SetMark also accepts NULL.
                // With the defaults, a customer with mark 0 or no mark at all is returned, but one
                // with mark 1 is not.
                var query = Db.Queryable<ClientCustomerMain>()
                    .Where(t => t.EnabledMark == EnabledMark && (t.ShopGoldPriceV2SetMark == ShopGoldPriceV2SetMark || t.ShopGoldPriceV2SetMark == null));
                // The login-name filter is added only when the list passes IsNotEmptyList. With
                // the default null, every customer passing the first filter is returned.
                if (loginNames.IsNotEmptyList())
                {
                    query = query.Where(t => loginNames.Contains(t.LoginName));
                }
                return query.ToList();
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
        public bool InsertEntity(ClientV2AddPriceMainEntity entity)
        {
            try
            {
                // Create runs before the insert, so whatever it sets on the entity is in place
                // when the row is written. The method returns true only when the repository
                // reports at least one inserted row.
                entity.Create();
                return this.BaseRepository("WSDataLink").Insert(entity) > 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public bool SaveBatch(List<ClientV2AddPriceSave> clientV2AddPriceSaves, List<ClientV2AddPriceGolds> clientV2AddPriceGolds, List<ClientCustomerMain> clientCustomerMains)
        {
            // The transaction is begun, committed and rolled back on SqlSugarDb.Db, bracketing the
            // three writes below.
            SqlSugarDb.Db.BeginTran();
            try
            {
                // result stays false unless at least one of the three lists is non-empty. With all
                // three empty, the commit runs with no writes and false is returned.
                bool result = false;
                if (clientV2AddPriceSaves.IsNotEmptyList())
                {
                    // InsertNav with Include inserts each save row together with its AddPriceMains
                    // navigation children.
                    var Db = SqlSugarDb.Db.GetConnectionScope("WSDataLink")
                        .InsertNav(clientV2AddPriceSaves)
                        .Include(t => t.AddPriceMains)
                        .ExecuteCommand();
                    result = true;
                }
                if (clientV2AddPriceGolds.IsNotEmptyList())
                {
                    // Gold rows are inserted the same way, along with their AddPriceFees children.
                    var Db = SqlSugarDb.Db.GetConnectionScope("WSDataLink")
                        .InsertNav(clientV2AddPriceGolds)
                        .Include(t => t.AddPriceFees)
                        .ExecuteCommand();
                    result = true;
                }
                if (clientCustomerMains.IsNotEmptyList())
                {
                    // Customer rows are written with Updateable, so they are matched by primary
                    // key and not inserted.
                    var Db = SqlSugarDb.Db.GetConnectionScope("WSDataLink")
                            .Updateable(clientCustomerMains).ExecuteCommand();

                    result = true;
                }
                SqlSugarDb.Db.CommitTran();
                return result;
            }
            catch (Exception ex)
            {
                // On any failure the transaction is rolled back and the message is written to the
                // Error log. The exception is then rethrown to the caller without the
                // service-exception wrapping used by the getters.
                SqlSugarDb.Db.RollbackTran();
                Utils.WriteLog("Error", "SaveBatch(clientV2AddPriceSaves)", ex.Message);
                throw ex;
            }
        }
    }
}
