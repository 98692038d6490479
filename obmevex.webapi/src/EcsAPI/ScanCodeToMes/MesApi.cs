/*
 * Defines the request shapes for scan records: ScanInputDto carries product code, station and
 * barcode, and ScanToMesDto wraps a list of assembleScanDto records, each describing one scan with
 * preset defaults.
 */
using obmevex.iapplication;
using obmevex.application;
using System.Collections.Generic;
using obmevex.iappdev;
using obmevex.operat;using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using obmevex.util;
using System.Net.Http;
using System.Net.Http.Headers;

namespace obmevex.webapi.Controllers.EcsAPI.ScanCodeToMes
{
    /// <summary>
    /// With Newtonsoft.Json's default naming, each property name is used as its JSON key, so
    /// renaming a property changes the key.
    /// </summary>
    public class assembleScanDto
    {
        public string barcode { get; set; }

        public string collectionNo { get; set; }

        public int collectionType { get; set; }

        public string compagesPartBarcode { get; set; }

        public string flag { get; set; }

        public string flowId { get; set; }

        public int isBackFlush { get; set; }

        /// <summary>
        /// isInclude, keyFlag, scanNumber and status start at 1, so an unset record still sends 1
        /// for each.
        /// </summary>
        public int isInclude { get; set; } = 1;

        public string itemId { get; set; }

        public int keyFlag { get; set; } = 1;

        /// <summary>
        /// Every record starts with this fixed department id unless the caller overwrites it.
        /// </summary>
        public string lineDeptId { get; set; } = "259257486";

        public string lineId { get; set; }

        public string lineOpId { get; set; }

        public string materialBatch { get; set; }

        public string materialCode { get; set; }

        public string materialId { get; set; }

        public string productCode { get; set; }

        public string remark { get; set; }

        public string scanDate { get; set; }

        public string scanDescription { get; set; }

        public int scanMode { get; set; }

        public string scanOrder { get; set; }

        public int scanNumber { get; set; } = 1;

        public int status { get; set; } = 1;

        public string supplierCode { get; set; }
    }
}

namespace obmevex.webapi.Controllers.EcsAPI.ScanCodeToMes
{
    public class ScanInputDto
    {
        public string ProductCode { get; set; }
        public string StationName { get; set; }
        public string Barcode { get; set; }
    }


    public class ScanToMesDto
    {
        /// <summary>
        /// Null until assigned, because no list is created by default.
        /// </summary>
        public List<assembleScanDto> assembleScanList { get; set; }
    }
}
