/*
 * Maps one row of Store_ProductExpandMain onto properties tied to columns by Column attributes.
 * The columns cover identifiers, text and media fields, category, gold-type, classification and
 * price-mechanism id/name pairs, stock and price figures, and free Parameter columns.
 * StoreProductExpandMainService reads rows into this type and calls Create before an insert or
 * Modify before an update. Its GetExpandPageList reads a subset of the same columns into a
 * different type.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_ProductExpandMain")]
    public class ProductExpandMainEntity
    {
        /// <summary>
        /// Key of the row. Create fills it with a new Guid string, Modify overwrites it with the
        /// key being updated, and DeleteEntity matches rows on it.
        /// </summary>
        [Column("PRODUCTEXPANDMAINID")]
        public string ProductExpandMainId { get; set; }
        [Column("SUPPLIERID")]
        public string SupplierId { get; set; }
        [Column("PRODUCTID")]
        public string ProductId { get; set; }
        [Column("PRICEADDID")]
        public string PriceAddId { get; set; }
        [Column("GOODSNO")]
        public string GoodsNo { get; set; }
        [Column("INTERNALGOODSNO")]
        public string InternalGoodsNo { get; set; }
        [Column("TITLE")]
        public string Title { get; set; }
        [Column("ZHAIYAO")]
        public string ZhaiYao { get; set; }
        [Column("CONTENT")]
        public string Content { get; set; }
        [Column("COVERPICTURE")]
        public string CoverPicture { get; set; }
        [Column("VIDEOURL")]
        public string VideoUrl { get; set; }
        [Column("CATEGORYID")]
        public string CategoryId { get; set; }
        [Column("CATEGORYNAME")]
        public string CategoryName { get; set; }
        /// <summary>
        /// Each id is stored next to its display name. Nothing in this type keeps a name in step
        /// with its id, so callers must set the two together.
        /// </summary>
        [Column("CATEGORYITEMID")]
        public string CategoryItemId { get; set; }
        [Column("CATEGORYITEMNAME")]
        public string CategoryItemName { get; set; }
        [Column("GOLDTYPEID")]
        public string GoldTypeId { get; set; }
        [Column("GOLDTYPENAME")]
        public string GoldTypeName { get; set; }
        [Column("GOLDTYPEITEMID")]
        public string GoldTypeItemId { get; set; }
        [Column("GOLDTYPEITEMNAME")]
        public string GoldTypeItemName { get; set; }
        [Column("CLASSIFICATIONID")]
        public string ClassificationId { get; set; }
        [Column("CLASSIFICATIONNAME")]
        public string ClassificationName { get; set; }
        [Column("PRICEMECHANISMID")]
        public string PriceMechanismId { get; set; }
        [Column("PRICEMECHANISMNAME")]
        public string PriceMechanismName { get; set; }
        [Column("STOCKQUANTITY")]
        public int? StockQuantity { get; set; }
        /// <summary>
        /// Prices and gold weights are nullable decimals, so a missing value stays null instead of
        /// becoming 0.
        /// </summary>
        [Column("CUSTPRICE")]
        public decimal? CustPrice { get; set; }
        [Column("SELLPRICE")]
        public decimal? SellPrice { get; set; }
        [Column("CUSTSELLPRICE")]
        public decimal? CustSellPrice { get; set; }
        [Column("MINGOLDWEIGHT")]
        public decimal? MinGoldWeight { get; set; }
        [Column("MAXGOLDWEIGHT")]
        public decimal? MaxGoldWeight { get; set; }
        [Column("PREORDERMARK")]
        public int? PreOrderMark { get; set; }
        [Column("PARAMETERA")]
        public string ParameterA { get; set; }
        [Column("PARAMETERB")]
        public string ParameterB { get; set; }
        [Column("PARAMETERC")]
        public string ParameterC { get; set; }
        [Column("PARAMETERD")]
        public string ParameterD { get; set; }
        [Column("PARAMETERE")]
        public string ParameterE { get; set; }
        [Column("PARAMETERF")]
        public string ParameterF { get; set; }
        [Column("PARAMETERG")]
        public string ParameterG { get; set; }
        [Column("PARAMETERH")]
        public string ParameterH { get; set; }
        [Column("PARAMETERI")]
        public string ParameterI { get; set; }
        [Column("PARAMETERJ")]
        public string ParameterJ { get; set; }
        [Column("PARAMETERK")]
        public string ParameterK { get; set; }
        /// <summary>
        /// Create sets this to 99 on every new row.
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// Prepares a new row. A fresh Guid in its default string form (32 hex digits with four
        /// hyphens) replaces any existing id, CreateDate gets local DateTime.Now, and SortCode is
        /// set to 99. ModifyDate stays as the caller left it.
        /// </summary>
        public void Create()
        {
            this.ProductExpandMainId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.SortCode = 99;
        }
        /// <summary>
        /// Prepares an update by writing keyValue into the key and the local time into ModifyDate.
        /// Unlike AccountRegEntity.Modify, it records no modifying user, and it does not touch
        /// CreateDate.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.ProductExpandMainId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
