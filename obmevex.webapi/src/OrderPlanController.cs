/*
 * Plain data classes for order plans, product markings and bill-of-material lines, grouped under a
 * region for return parameter classes. OrderPlanObject, MarkObject and BomObject share the same
 * envelope shape: a numeric code, a message and a list of data items. OrderALLDatas pairs two
 * database entities instead. None of the classes holds logic; their lowercase property names are
 * the names a JSON serializer such as the imported Newtonsoft.Json matches by default.
 */
using obmevex.application;
using obmevex.database;
using obmevex.iappdev;
using obmevex.iapplication;
using obmevex.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace obmevex.webapi.Controllers
{
    #region 返回参数类
    /// <summary>
    /// Envelope whose data list holds one DataItem per order row; an empty or null list is passed
    /// through as it stands.
    /// </summary>
    public class OrderPlanObject
    {
        public int code { get; set; }
        public string message { get; set; }
        public List<DataItem> data { get; set; }
    }
    public class DataItem
    {
        public string productCode { get; set; }
        public string itemCode { get; set; }
        public string itemId { get; set; }
        public string productType { get; set; }
        public string wipEntityId { get; set; }
        public string wipEntityName { get; set; }
        public string bomHeaderId { get; set; }
        public int mesPlanOrder { get; set; }
        /// <summary>
        /// erpStartDate is non-nullable, so Newtonsoft.Json throws on a JSON null for it. A missing
        /// field leaves it at DateTime.MinValue. mesStartDate is nullable and accepts both.
        /// </summary>
        public DateTime erpStartDate { get; set; }
        public DateTime? mesStartDate { get; set; }
        public string isLocked { get; set; }
    }
    public class MarkObject
    {
        public int code { get; set; }
        public string message { get; set; }
        public List<MarkRoot> data { get; set; }
    }
    public class MarkRoot
    {
        public string itemCode { get; set; }
        public string productCode { get; set; }
        public string nameplateType { get; set; }
        public string type { get; set; }
        public string basicType { get; set; }
        public string nameplateItemCode { get; set; }
        public string customItemCode { get; set; }
        public DateTime enableDate { get; set; }
        public string bomMaturity { get; set; }
        public string bomVersion { get; set; }
    }
    public class BomObject
    {
        public int code { get; set; }
        public string message { get; set; }
        public List<BomData> data { get; set; }
    }
    public class BomData
    {
        public string bomHeaderId { get; set; }
        public string materialId { get; set; }
        public string materialCode { get; set; }
        public string materialName { get; set; }
        /// <summary>
        /// Quantity is a string here, so any numeric conversion happens wherever the value is used.
        /// </summary>
        public string quantity { get; set; }
        public string keyFlag { get; set; }
        public string operationId { get; set; }
        public string operationCode { get; set; }
        public string assignedSupplierId { get; set; }
        public string assignedSupplierCode { get; set; }
        public string scheduleJobId { get; set; }
    }
    /// <summary>
    /// Pairs one order plan entity with one product marking entity; either property may be left
    /// null.
    /// </summary>
    public class OrderALLDatas
    {
        public Dl_om_orderplanmanageEntity OrderInfo { get; set; }
        public Dl_bm_productmarkinginfoEntity MarkInfo { get; set; }
    }
    #endregion
}
