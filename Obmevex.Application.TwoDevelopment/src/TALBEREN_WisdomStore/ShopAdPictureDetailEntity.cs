/*
 * Holds one picture row of Store_ShopAdPictureDetail, with each property bound to its column by
 * the Column attribute; StoreShopAdPictureDetailService.SaveEntity calls Create before an insert
 * and Modify before an update.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_ShopAdPictureDetail")]
    public class ShopAdPictureDetailEntity
    {
        #region 属性
        [Column("SHOPADPICTUREDETAILID")]
        public string ShopAdPictureDetailId { get; set; }
        [Column("SHOPADDETAILID")]
        public string ShopAdDetailId { get; set; }
        [Column("COVERPICTUREURL")]
        public string CoverPictureUrl { get; set; }
        [Column("ORIGINALPICTUREURL")]
        public string OriginalPictureUrl { get; set; }
        [Column("LOGOMARK")]
        public int? LogoMark { get; set; }
        [Column("LOGOCOORDINATE")]
        public string LogoCoordinate { get; set; }
        [Column("TITLEMARK")]
        public int? TitleMark { get; set; }
        [Column("TITLECOORDINATE")]
        public string TitleCoordinate { get; set; }
        [Column("QRMARK")]
        public int? QRMark { get; set; }
        [Column("QRCOORDINATE")]
        public string QRCoordinate { get; set; }
        [Column("QRCODECATEGORY")]
        public int? QRCodeCategory { get; set; }
        [Column("QRCODEFORMAT")]
        public string QRCodeFormat { get; set; }
        [Column("QRCODEVALUE")]
        public string QRCodeValue { get; set; }
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        #endregion

        #region 拓展操作
        /// <summary>
        /// Gives a new row a fresh GUID string key and the defaults enabled 1, not deleted 0 and
        /// sort code 99. GetPictureDetailList filters on these two flags, so a new picture is
        /// listed at once.
        /// </summary>
        public void Create()
        {
            ShopAdPictureDetailId = Guid.NewGuid().ToString();
            EnabledMark = 1;
            DeleteMark = 0;
            SortCode = 99;
        }
        /// <summary>
        /// Only copies keyValue into the key. Unlike Create, it leaves the flags and sort code as
        /// the caller set them.
        /// </summary>
        public void Modify(string keyValue)
        {
            ShopAdPictureDetailId = keyValue;
        }
        #endregion
    }
}
