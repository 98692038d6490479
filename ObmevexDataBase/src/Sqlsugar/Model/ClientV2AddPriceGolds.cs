using System;

namespace Obmevex.DataBase.Sqlsugar.Model
{
    /// <summary>
    /// ClientV2AddPriceGolds
    /// </summary>
    public class ClientV2AddPriceGolds
    {
        public string AddPriceFees { get; set; }
        public string ClientAddPriceId { get; set; }
    }
}
