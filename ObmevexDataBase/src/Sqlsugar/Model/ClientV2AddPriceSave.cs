using System;

namespace Obmevex.DataBase.Sqlsugar.Model
{
    /// <summary>
    /// ClientV2AddPriceSave
    /// </summary>
    public class ClientV2AddPriceSave
    {
        public string AddPriceMains { get; set; }
        public string AddPriceSaveId { get; set; }
    }
}
