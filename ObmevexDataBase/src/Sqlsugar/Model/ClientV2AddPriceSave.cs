/*
 * Maps Client_V2AddPriceSave for SqlSugar, keyed by AddPriceSaveId.
 */
using SqlSugar;
using System.Collections.Generic;

namespace Obmevex.DataBase.Sqlsugar.Model
{
    /// <summary>
    /// V2 加价方案（AddPriceMains 为其加价规则，InsertNav 一并写入）
    /// </summary>
    [SugarTable("Client_V2AddPriceSave")]
    public class ClientV2AddPriceSave
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string AddPriceSaveId { get; set; }
        /// <summary>
        /// Holds the rules whose AddPriceSaveId equals this row's key. It is a navigation rather
        /// than a column, and EntityMap skips it as non-scalar.
        /// </summary>
        [Navigate(NavigateType.OneToMany, nameof(ClientV2AddPriceMain.AddPriceSaveId))]
        public List<ClientV2AddPriceMain> AddPriceMains { get; set; }
    }
}
