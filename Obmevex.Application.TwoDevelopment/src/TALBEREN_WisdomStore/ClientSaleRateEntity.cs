/*
 * Maps one row of Store_ClientSaleRate to an object for the repository layer. Each Column
 * attribute names the database column that a property is read from and written to. The three
 * NotMapped properties hold customer fields that StoreClientSaleRateService.GetPageList fills from
 * its join with Store_CustomerMain. Create and Modify stamp the key and dates before
 * StoreClientSaleRateService inserts or updates the row.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dapper;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_ClientSaleRate")]
    public class ClientSaleRateEntity 
    {
        #region 实体成员

        [Column("SALERATEID")]
        public string SaleRateId { get; set; }

        [Column("USEMODE")]
        public int? UseMode { get; set; }

        /// <summary>
        /// This is not a table column. GetPageList fills it by selecting c.EnCode under the alias
        /// CusEnCode, and fills LoginName and StoreCustomerName (aliased from c.UserName) the same
        /// way.
        /// </summary>
        [NotMapped]
        public string CusEnCode { get; set; }
        [NotMapped]
        public string LoginName { get; set; }
        [NotMapped]
        public string StoreCustomerName { get; set; }

        [Column("STORECUSTOMERID")]
        public string StoreCustomerId { get; set; }

        [Column("GOLDTYPEFEEID")]
        public string GoldTypeFeeId { get; set; }

        [Column("CATEGORYID")]
        public int? CategoryId { get; set; }

        [Column("SALERATETYPE")]
        public int? SaleRateType { get; set; }

        [Column("UNITGOLDPRICEMODE")]
        public int? UnitGoldPriceMode { get; set; }

        [Column("UNITGOLDPRICE")]
        public decimal? UnitGoldPrice { get; set; }

        [Column("UNITFEE")]
        public decimal? UnitFee { get; set; }

        [Column("UNITADDFEE")]
        public decimal? UnitAddFee { get; set; }

        [Column("UNITADDFEELISTMARK")]
        public int? UnitAddFeeListMark { get; set; }

        [Column("UNITRATE")]
        public decimal? UnitRate { get; set; }

        [Column("UNITEXPANDA")]
        public decimal? UnitExpandA { get; set; }

        [Column("UNITEXPANDB")]
        public decimal? UnitExpandB { get; set; }

        [Column("REBATEA")]
        public decimal? RebateA { get; set; }

        [Column("REBATEB")]
        public decimal? RebateB { get; set; }

        [Column("REBATEC")]
        public decimal? RebateC { get; set; }

        /// <summary>
        /// A value of 1 marks an enabled row. The service's list queries keep only rows with 1, and
        /// DeleteEntity sets 0 instead of removing the row.
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }

        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }

        #endregion

        #region 扩展操作

        /// <summary>
        /// Prepares a new row before insert: it sets a fresh GUID string as the key, local time as
        /// CreateDate and EnabledMark 1, so the row appears at once in the enabled-only lists. Any
        /// SaleRateId already set is overwritten.
        /// </summary>
        public void Create()
        {
            this.SaleRateId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
        }
        /// <summary>
        /// Prepares an update: it sets the key the update is matched on and stamps ModifyDate with
        /// local time. CreateDate and EnabledMark are left as the caller set them.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.SaleRateId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
