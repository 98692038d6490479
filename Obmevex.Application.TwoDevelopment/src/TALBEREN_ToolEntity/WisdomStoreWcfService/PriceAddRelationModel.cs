/*
 * Carries one price-add rule row tied to a mechanism, gold type and classification. ParameterA and
 * ParameterB are strings. The gold weight bounds are nullable decimals, and the class enforces no
 * order between MinGoldWeight and MaxGoldWeight.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreClientShopSearchService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class PriceAddRelationModel
    {
        public string PriceAddId { get; set; }
        public string PriceMechanismId { get; set; }
        public string GoldTypeId { get; set; }
        public string ClassificationId { get; set; }
        public string ParameterA { get; set; }
        public string ParameterB { get; set; }
        public int? PriceAddMark { get; set; }
        public int? GoldWeightMark { get; set; }
        public int? GoldWeightShopMark { get; set; }
        public decimal? MaxGoldWeight { get; set; }
        public decimal? MinGoldWeight { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public DateTime? CreateDate { get; set; }
    }
}
