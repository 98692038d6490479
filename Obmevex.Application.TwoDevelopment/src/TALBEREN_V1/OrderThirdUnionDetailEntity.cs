/*
 * Maps one row of Client_OrderThirdUnionDetail, an order line that refers to its parent row
 * through OrderThirdUnionMainId, and prepares that row for writing. The detail service's
 * SaveEntity calls Create before an insert or Modify before an update. Create gives the row a new
 * key and fills in defaults. Modify takes the key passed in and stamps the change time. Most
 * numeric and date members are nullable, so they stay null until Create or the caller sets them.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    /// <summary>
    /// The Table and Column attributes tie the class and each property to database names. The
    /// service also has a hand-written SELECT that lists the same columns by property name, so a
    /// new property needs an attribute here and an entry in that list before GetList and
    /// GetPageList fill it.
    /// </summary>
    [Table("Client_OrderThirdUnionDetail")]
    public class OrderThirdUnionDetailEntity
    {
        /// <summary>
        /// Primary key held as a GUID string. Create replaces it with a new value and Modify
        /// replaces it with the key passed in, so on either SaveEntity path the id the caller set
        /// is not the one that gets saved.
        /// </summary>
        [Column("ORDERTHIRDUNIONDETAILID")]
        public string OrderThirdUnionDetailId { get; set; }
        /// <summary>
        /// Key of the parent row in Client_OrderThirdUnionMain, whose service deletes by this same
        /// column. The detail service's QueryCondition filters on it to fetch one order's lines.
        /// </summary>
        [Column("ORDERTHIRDUNIONMAINID")]
        public string OrderThirdUnionMainId { get; set; }
        [Column("APPORDERDETAILID")]
        public string AppOrderDetailId { get; set; }
        [Column("PRODUCTID")]
        public string ProductId { get; set; }
        [Column("CHANNELID")]
        public int? ChannelId { get; set; }
        [Column("CATEGORYNAME")]
        public string CategoryName { get; set; }
        [Column("CATEGORYSONNAME")]
        public string CategorySonName { get; set; }
        [Column("GOODSNAME")]
        public string GoodsName { get; set; }
        [Column("GOODSNO")]
        public string GoodsNo { get; set; }
        [Column("BARCODE")]
        public string Barcode { get; set; }
        [Column("COVERPICTURE")]
        public string CoverPicture { get; set; }
        [Column("DURATIONDAY")]
        public int? DurationDay { get; set; }
        [Column("SIZE")]
        public string Size { get; set; }
        [Column("PRODUCTTAGS")]
        public string ProductTags { get; set; }
        [Column("GOLDTYPEID")]
        public string GoldTypeId { get; set; }
        [Column("GOLDTYPENAME")]
        public string GoldTypeName { get; set; }
        [Column("GOLDWEIGHT")]
        public decimal? GoldWeight { get; set; }
        [Column("GOLDPRICEUNIT")]
        public decimal? GoldPriceUnit { get; set; }
        [Column("GOLDPRICEUPDATETIME")]
        public DateTime? GoldPriceUpdateTime { get; set; }
        [Column("TOTALWEIGHT")]
        public decimal? TotalWeight { get; set; }
        [Column("QUANTITY")]
        public int? Quantity { get; set; }
        [Column("LOSS")]
        public decimal? Loss { get; set; }
        [Column("FEEPRICEMODE")]
        public int? FeePriceMode { get; set; }
        [Column("FEEPRICE")]
        public decimal? FeePrice { get; set; }
        [Column("ADDFEEPRICEMODE")]
        public int? AddFeePriceMode { get; set; }
        [Column("ADDFEEPRICE")]
        public decimal? AddFeePrice { get; set; }
        [Column("OTHERPRICE")]
        public decimal? OtherPrice { get; set; }
        [Column("GOODSSUPPLIERPRICE")]
        public decimal? GoodsSupplierPrice { get; set; }
        [Column("GOODSSALEPRICE")]
        public decimal? GoodsSalePrice { get; set; }
        [Column("COUPONPRICE")]
        public decimal? CouponPrice { get; set; }
        [Column("PARAMETERSTRING")]
        public string ParameterString { get; set; }
        [Column("PARAMETERCUSTOM")]
        public string ParameterCustom { get; set; }
        /// <summary>
        /// GoodsJson and StockJson hold JSON text as plain strings, and nothing in this class
        /// parses or checks it.
        /// </summary>
        [Column("GOODSJSON")]
        public string GoodsJson { get; set; }
        [Column("STOCKJSON")]
        public string StockJson { get; set; }
        [Column("NOTE")]
        public string Note { get; set; }
        [Column("LINKMARK")]
        public int? LinkMark { get; set; }
        [Column("LINKCODE")]
        public string LinkCode { get; set; }
        [Column("PICKINGMARK")]
        public int? PickingMark { get; set; }
        [Column("PICKINGDATE")]
        public DateTime? PickingDate { get; set; }
        /// <summary>
        /// ParamsMode is the only member of the Params group that Create gives a value (0). ParamsA
        /// to ParamsV stay null unless the caller sets them.
        /// </summary>
        [Column("PARAMSMODE")]
        public int? ParamsMode { get; set; }
        [Column("PARAMSA")]
        public string ParamsA { get; set; }
        [Column("PARAMSB")]
        public string ParamsB { get; set; }
        [Column("PARAMSC")]
        public string ParamsC { get; set; }
        [Column("PARAMSD")]
        public string ParamsD { get; set; }
        [Column("PARAMSE")]
        public string ParamsE { get; set; }
        [Column("PARAMSF")]
        public string ParamsF { get; set; }
        [Column("PARAMSG")]
        public string ParamsG { get; set; }
        [Column("PARAMSH")]
        public string ParamsH { get; set; }
        [Column("PARAMSI")]
        public string ParamsI { get; set; }
        [Column("PARAMSJ")]
        public string ParamsJ { get; set; }
        [Column("PARAMSK")]
        public string ParamsK { get; set; }
        [Column("PARAMSL")]
        public string ParamsL { get; set; }
        [Column("PARAMSM")]
        public string ParamsM { get; set; }
        [Column("PARAMSN")]
        public string ParamsN { get; set; }
        [Column("PARAMSO")]
        public string ParamsO { get; set; }
        [Column("PARAMSP")]
        public string ParamsP { get; set; }
        [Column("PARAMSQ")]
        public string ParamsQ { get; set; }
        [Column("PARAMSR")]
        public string ParamsR { get; set; }
        [Column("PARAMSS")]
        public string ParamsS { get; set; }
        [Column("PARAMST")]
        public string ParamsT { get; set; }
        [Column("PARAMSU")]
        public string ParamsU { get; set; }
        [Column("PARAMSV")]
        public string ParamsV { get; set; }
        /// <summary>
        /// ParamsW to ParamsZ are the only decimal members of the Params group, and Create sets
        /// each of them to 0.
        /// </summary>
        [Column("PARAMSW")]
        public decimal? ParamsW { get; set; }
        [Column("PARAMSX")]
        public decimal? ParamsX { get; set; }
        [Column("PARAMSY")]
        public decimal? ParamsY { get; set; }
        [Column("PARAMSZ")]
        public decimal? ParamsZ { get; set; }
        /// <summary>
        /// EnabledMark and DeleteMark are integer flags. Create starts a row with EnabledMark 1 and
        /// DeleteMark 0.
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 创建
        /// </summary>
        public void Create()
        {
            // Each call makes a fresh GUID, so calling Create twice on one object gives it a
            // different key each time.
            this.OrderThirdUnionDetailId = Guid.NewGuid().ToString();
            // Uses local server time rather than UTC. ModifyDate is left untouched, so it stays
            // null on a newly built entity.
            this.CreateDate = DateTime.Now;
            // These assignments replace whatever the caller set. A detail saved through SaveEntity
            // with an empty key therefore goes in with Quantity 1, every listed price 0 and
            // SortCode 99, whatever was assigned before.
            this.ChannelId = 0;
            this.DurationDay = 0;
            this.Quantity = 1;
            this.FeePriceMode = 0;
            this.FeePrice = 0;
            this.AddFeePriceMode = 0;
            this.AddFeePrice = 0;
            this.OtherPrice = 0;
            this.GoodsSupplierPrice = 0;
            this.GoodsSalePrice = 0;
            this.CouponPrice = 0;
            this.PickingMark = 0;
            this.ParamsMode = 0;
            this.ParamsW = 0;
            this.ParamsX = 0;
            this.ParamsY = 0;
            this.ParamsZ = 0;
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;

        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="keyValue">主键值</param>
        public void Modify(string keyValue)
        {
            // The key comes from the caller and replaces any id already on the entity.
            this.OrderThirdUnionDetailId = keyValue;
            // Only ModifyDate is stamped. CreateDate and all other members keep whatever values
            // the entity carries when the update runs.
            this.ModifyDate = DateTime.Now;
        }
    }
}
