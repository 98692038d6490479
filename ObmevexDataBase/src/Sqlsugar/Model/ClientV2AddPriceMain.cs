using System;

namespace Obmevex.DataBase.Sqlsugar.Model
{
    /// <summary>
    /// ClientV2AddPriceMain
    /// </summary>
    public class ClientV2AddPriceMain
    {
        public string CustomerId { get; set; }
    }
}
