using System;

namespace Obmevex.DataBase.Sqlsugar.Model
{
    /// <summary>
    /// ClientAddPriceFees
    /// </summary>
    public class ClientAddPriceFees
    {
        public string ClientAddPriceGoldId { get; set; }
    }
}
