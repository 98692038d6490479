/*
 * Maps one row of Store_ClientAddPrice, the parent record whose ClientAddPriceId the batch rows
 * carry, tied to a customer by CustomerId. Column attributes bind most properties to table
 * columns, while GoldPriceMark, BaseFeeMark and BaseFeeValue are NotMapped and live only in
 * memory. Create and Modify set the key and one audit date before an insert or update.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_ClientAddPrice")]
    public class ClientAddPriceEntity
    {
        [Column("CLIENTADDPRICEID")]
        public string ClientAddPriceId { get; set; }
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        [Column("CATEGORYID")]
        public int? CategoryId { get; set; }
        [Column("PRICEADDID")]
        public string PriceAddId { get; set; }
        [Column("PRICEADDNAME")]
        public string PriceAddName { get; set; }
        [Column("ADDPRICEMODEL")]
        public int? AddPriceModel { get; set; }
        [Column("ADDPRICECATEGORY")]
        public int? AddPriceCategory { get; set; }
        [Column("ADDPRICEVALUE")]
        public decimal? AddPriceValue { get; set; }
        [Column("ADDPRICERULEMARK")]
        public int? AddPriceRuleMark { get; set; }
        [Column("ADDPRICERULEVALUE")]
        public int? AddPriceRuleValue { get; set; }
        [Column("GOLDPRICECATEGORY")]
        public int? GoldPriceCategory { get; set; }
        [Column("GOLDPRICEUNITA")]
        public decimal? GoldPriceUnitA { get; set; }
        [Column("GOLDPRICEUNITB")]
        public decimal? GoldPriceUnitB { get; set; }
        [Column("BATCHMARK")]
        public int? BatchMark { get; set; }
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }

        [Column("GROUPGOLDWEIGHT")]
        public decimal? GroupGoldWeight { get; set; }

        [Column("ACCESSORYADDPRICE")]
        public decimal? AccessoryAddPrice { get; set; }

        /// <summary>
        /// These three NotMapped values are not read from or written to Store_ClientAddPrice by the
        /// column mapping.
        /// </summary>
        [NotMapped]
        public int? GoldPriceMark { get; set; }

        [NotMapped]
        public int? BaseFeeMark { get; set; }

        [NotMapped]
        public decimal? BaseFeeValue { get; set; }

        /// <summary>
        /// WorkFeeCategory and CustomMark are plain int rather than int?, so an object that never
        /// sets them holds 0, while the nullable neighbours stay null.
        /// </summary>
        [Column("WORKFEECATEGORY")]
        public int WorkFeeCategory { get; set; }
        [Column("ADDWORKFEEVALUE")]
        public decimal? AddWorkFeeValue { get; set; }
        [Column("CUSTOMMARK")]
        public int CustomMark { get; set; }
        /// <summary>
        /// Assigns a new GUID string key and a local CreateDate; unlike
        /// ClientAddPriceBatchEntity.Create it sets no enable or delete flag, since this entity
        /// maps no such columns.
        /// </summary>
        public void Create()
        {
            this.ClientAddPriceId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// Takes the key from keyValue and stamps ModifyDate, leaving CreateDate untouched.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.ClientAddPriceId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
