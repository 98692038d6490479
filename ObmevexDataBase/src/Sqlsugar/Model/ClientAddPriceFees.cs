/*
 * Maps the Client_AddPriceFees table for SqlSugar; ClientAddPriceGoldId links each fee to its
 * ClientV2AddPriceGolds parent.
 */
using SqlSugar;

namespace Obmevex.DataBase.Sqlsugar.Model
{
    /// <summary>
    /// V2 加价的附加费用
    /// </summary>
    [SugarTable("Client_AddPriceFees")]
    public class ClientAddPriceFees
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ClientAddPriceFeeId { get; set; }
        public string ClientAddPriceGoldId { get; set; }
    }
}
