/*
 * Maps one row of Store_ClientAddPriceBatch, a segment record that points at its parent
 * Store_ClientAddPrice row through ClientAddPriceId, the column the service in this folder joins
 * the two tables on. Column attributes bind each stored property to its upper-case column, and the
 * two NotMapped properties stay outside the table. StoreClientAddPriceBatchService.SaveEntity
 * calls Create before an insert or Modify before an update, so those two methods are where the
 * key, audit dates and flags get set.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_ClientAddPriceBatch")]
    public class ClientAddPriceBatchEntity
    {
        [Column("CLIENTADDPRICEBATCHID")]
        public string ClientAddPriceBatchId { get; set; }
        [Column("CLIENTADDPRICEID")]
        public string ClientAddPriceId { get; set; }
        [Column("PRICESONADDID")]
        public string PriceSonAddId { get; set; }
        [Column("PRICESONADDNAME")]
        public string PriceSonAddName { get; set; }
        [Column("STARTSEARCH")]
        public decimal? StartSearch { get; set; }
        [Column("ENDSEARCH")]
        public decimal? EndSearch { get; set; }
        [Column("ADDPRICECATEGORY")]
        public int? AddPriceCategory { get; set; }
        [Column("ADDPRICEVALUE")]
        public decimal? AddPriceValue { get; set; }
        [Column("ADDPRICERULEMARK")]
        public int? AddPriceRuleMark { get; set; }
        [Column("ADDPRICERULEVALUE")]
        public int? AddPriceRuleValue { get; set; }
        [Column("EXTENDEDSEARCHA")]
        public string ExtendedSearchA { get; set; }
        [Column("EXTENDEDSEARCHB")]
        public string ExtendedSearchB { get; set; }
        [Column("EXTENDEDSEARCHC")]
        public string ExtendedSearchC { get; set; }
        [Column("EXTENDEDSEARCHD")]
        public string ExtendedSearchD { get; set; }
        [Column("EXTENDEDSEARCHE")]
        public string ExtendedSearchE { get; set; }
        [Column("EXTENDEDSEARCHF")]
        public string ExtendedSearchF { get; set; }
        [Column("EXTENDEDSEARCHG")]
        public string ExtendedSearchG { get; set; }
        [Column("EXTENDEDSEARCHH")]
        public string ExtendedSearchH { get; set; }
        [Column("NOTE")]
        public string Note { get; set; }
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        [Column("ENABLEMARK")]
        public int? EnableMark { get; set; }
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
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

        /// <summary>
        /// NotMapped keeps ToName and PriceAddName out of the Store_ClientAddPriceBatch column
        /// mapping, so they hold values only while the object is in memory.
        /// </summary>
        [NotMapped]
        public string ToName { get; set; }

        [NotMapped]
        public string PriceAddName { get; set; }
        /// <summary>
        /// Gives a fresh GUID string as key, overwriting any id already set, stamps local time, and
        /// sets EnableMark 1 and DeleteMark 0, exactly the values GetPageList in the service
        /// filters for, so a newly created row shows up there.
        /// </summary>
        public void Create()
        {
            this.ClientAddPriceBatchId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnableMark = 1;
            this.DeleteMark = 0;
        }
        /// <summary>
        /// Copies keyValue into the key so the update targets that row, and stamps ModifyDate; the
        /// create fields are left as they are.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.ClientAddPriceBatchId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
