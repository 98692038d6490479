/*
 * Maps Client_V2AddPriceGolds for SqlSugar, keyed by ClientAddPriceGoldId, with a one-to-many link
 * down to its fees.
 */
using SqlSugar;
using System.Collections.Generic;

namespace Obmevex.DataBase.Sqlsugar.Model
{
    /// <summary>
    /// V2 贵金属加价（AddPriceFees 为其附加费用，InsertNav 一并写入）
    /// </summary>
    [SugarTable("Client_V2AddPriceGolds")]
    public class ClientV2AddPriceGolds
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ClientAddPriceGoldId { get; set; }
        public string ClientAddPriceId { get; set; }
        /// <summary>
        /// Holds the fees whose ClientAddPriceGoldId equals this row's key. It is not a column, and
        /// EntityMap skips it because a List is not scalar.
        /// </summary>
        [Navigate(NavigateType.OneToMany, nameof(ClientAddPriceFees.ClientAddPriceGoldId))]
        public List<ClientAddPriceFees> AddPriceFees { get; set; }
    }
}
