using System;
using Obmevex.Util;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描    述：常规附加费设置记录
    /// </summary>

    [Table("Store_CommonPriceSonAdd")]
    public class CommonPriceSonAddEntity
    {
        #region 实体成员
        /// <summary>
        /// PriceSonAddId
        /// </summary>
        [Column("PRICESONADDID")]
        public string PriceSonAddId { get; set; }
        /// <summary>
        /// PriceAddId
        /// </summary>
        [Column("PRICEADDID")]
        public string PriceAddId { get; set; }

        /// <summary>
        /// PriceSonAddEnCode
        /// </summary>
        [Column("PRICESONADDENCODE")]
        public string PriceSonAddEnCode { get; set; }

        /// <summary>
        /// PriceSonAddName
        /// </summary>
        [Column("PRICESONADDNAME")]
        public string PriceSonAddName { get; set; }

        /// <summary>
        /// 计价类型
        /// </summary>
        [Column("ADDPRICECATEGORY")]
        public int? AddPriceCategory { get; set; }

        /// <summary>
        ///StartSearch  x到Y之间
        /// </summary>
        [Column("STARTSEARCH")]
        public decimal? StartSearch { get; set; }
        /// <summary>
        /// EndSearch x到Y之间
        /// </summary>
        [Column("ENDSEARCH")]
        public decimal? EndSearch { get; set; }
        /// <summary>
        /// AddPriceValue
        /// </summary>
        [Column("ADDPRICEVALUE")]
        public decimal? AddPriceValue { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Column("NOTE")]
        public string Note { get; set; }

        /// <summary>
        ///启用标识
        /// </summary>
        [Column("ENABLEMARK")]
        public int? EnableMark { get; set; }

        /// <summary>
        ///删除标识
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }

        /// <summary>
        ///排序号
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }

        /// <summary>
        ///创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        ///修改时间
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 规则名称
        /// </summary>
        [NotMapped]
        public string PriceAddName { get; set; }

        #endregion

        #region 扩展操作
        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // A new sub-rule always gets a fresh GUID string as key. This replaces any
            // PriceSonAddId the caller set, so an insert never reuses an id taken from the posted
            // form.
            this.PriceSonAddId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // New records start enabled, not deleted and with SortCode 99, overwriting whatever
            // the caller put in these fields. GetList then finds them, since it requires
            // DeleteMark=0.
            this.EnableMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from keyValue, not from the posted entity. The update therefore
            // targets the row named by keyValue. CreateDate is left as the caller sent it, and
            // only ModifyDate is refreshed.
            this.PriceSonAddId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
