/*
 * Maps one row of the Store_ActivityPrize table onto a class whose properties take the column
 * names given in the Column attributes, and gives it two stamping methods. Service code calls
 * Create before inserting a new row and Modify before updating an existing one; neither method
 * fills the create-user or modify-user fields, which are left to callers.
 */
using Obmevex.Application.Organization;
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    [Table("Store_ActivityPrize")]
    public class ActivityPrizeEntity
    {
        [Column("PRIZEID")]
        public string PrizeId { get; set; }
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        [Column("PRIZENO")]
        public string PrizeNo { get; set; }
        [Column("PRIZETITLE")]
        public string PrizeTitle { get; set; }
        [Column("COVERPICTURE")]
        public string CoverPicture { get; set; }
        [Column("PRIZETYPE")]
        public int? PrizeType { get; set; }
        [Column("SUMMARY")]
        public string Summary { get; set; }
        [Column("CONTENT")]
        public string Content { get; set; }
        [Column("GOLDSCORE")]
        public int? GoldScore { get; set; }
        [Column("INTEGRAL")]
        public int? Integral { get; set; }
        [Column("MARKETPRICE")]
        public int? MarketPrice { get; set; }
        [Column("SELLINGPRICE")]
        public int? SellingPrice { get; set; }
        [Column("CASHMARK")]
        public int? CashMark { get; set; }
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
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
        /// Gives the entity a fresh GUID string as its key and stamps CreateDate with local time;
        /// calling it on an entity that already has a PrizeId replaces that key.
        /// </summary>
        public void Create()
        {
            this.PrizeId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// Sets the key to keyValue, overwriting any PrizeId the entity already carried, and stamps
        /// ModifyDate with local time; CreateDate is left as it was.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.PrizeId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
