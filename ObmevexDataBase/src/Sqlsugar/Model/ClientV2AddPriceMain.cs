/*
 * Maps Client_V2AddPriceMain for SqlSugar: AddPriceSaveId ties each row to a ClientV2AddPriceSave,
 * and CustomerId ties it to a customer.
 */
using SqlSugar;

namespace Obmevex.DataBase.Sqlsugar.Model
{
    /// <summary>
    /// V2 加价规则：某客户用的方案
    /// </summary>
    [SugarTable("Client_V2AddPriceMain")]
    public class ClientV2AddPriceMain
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string AddPriceMainId { get; set; }
        public string AddPriceSaveId { get; set; }
        public string CustomerId { get; set; }
    }
}
