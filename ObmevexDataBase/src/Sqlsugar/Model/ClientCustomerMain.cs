/*
 * Maps part of the Client_CustomerMain table for SqlSugar, keyed by CustomerId; the int?
 * properties let rows with NULL in EnabledMark or ShopGoldPriceV2SetMark load as null.
 */
using SqlSugar;
using System;

namespace Obmevex.DataBase.Sqlsugar.Model
{
    /// <summary>
    /// 客户（V2 加价只读写这几列）
    /// </summary>
    [SugarTable("Client_CustomerMain")]
    public class ClientCustomerMain
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string CustomerId { get; set; }
        public string LoginName { get; set; }
        public int? EnabledMark { get; set; }
        public int? ShopGoldPriceV2SetMark { get; set; }
    }
}
