using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 功能：客户端门店搜索历史接口实体
    /// 日期：2023/2/24
    /// </summary>
    [Table("Store_ClientShopSearch")]
    public class ClientShopSearchEntity
    {
        #region // 用户自定义 开始区 //

        #endregion

        #region // 删除以下代码修改来源 开始区 //

        /// <summary>
        ///  CustomerShopSearchId Get 和 Set 
        /// </summary>
        [Column("CUSTOMERSHOPSEARCHID")]
        public string CustomerShopSearchId { get; set; }

        /// <summary>
        ///  CustomerId Get 和 Set 
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }

        /// <summary>
        ///  CategoryId Get 和 Set 
        /// </summary>
        [Column("CATEGORYID")]
        public int? CategoryId { get; set; }

        /// <summary>
        ///  PriceAddId Get 和 Set 
        /// </summary>
        [Column("PRICEADDID")]
        public string PriceAddId { get; set; }

        /// <summary>
        ///  PriceMechanismId Get 和 Set 
        /// </summary>
        [Column("PRICEMECHANISMID")]
        public string PriceMechanismId { get; set; }

        /// <summary>
        ///  GoldTypeId Get 和 Set 
        /// </summary>
        [Column("GOLDTYPEID")]
        public string GoldTypeId { get; set; }

        /// <summary>
        ///  MaxGoldWeight Get 和 Set 
        /// </summary>
        [Column("MAXGOLDWEIGHT")]
        public decimal? MaxGoldWeight { get; set; }

        /// <summary>
        ///  MinGoldWeight Get 和 Set 
        /// </summary>
        [Column("MINGOLDWEIGHT")]
        public decimal? MinGoldWeight { get; set; }

        /// <summary>
        ///  EnabledMark Get 和 Set 
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }

        /// <summary>
        ///  DeleteMark Get 和 Set 
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }

        /// <summary>
        ///  CreateDate Get 和 Set 
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        ///  ModifyDate Get 和 Set 
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        ///  PriceAddMark Get 和 Set 
        /// </summary>
        [Column("PRICEADDMARK")]
        public int? PriceAddMark { get; set; }

        /// <summary>
        ///  GoldWeightMark Get 和 Set 
        /// </summary>
        [Column("GOLDWEIGHTMARK")]
        public int? GoldWeightMark { get; set; }

        /// <summary>
        ///  GoldWeightShopMark Get 和 Set 
        /// </summary>
        [Column("GOLDWEIGHTSHOPMARK")]
        public int? GoldWeightShopMark { get; set; }

        /// <summary>
        ///  GoldWeightJson Get 和 Set 
        /// </summary>
        [Column("GOLDWEIGHTJSON")]
        public string GoldWeightJson { get; set; }

        /// <summary>
        ///  GoldPriceMark Get 和 Set 
        /// </summary>
        [Column("GOLDPRICEMARK")]
        public int? GoldPriceMark { get; set; }

        /// <summary>
        ///  FeePriceMark Get 和 Set 
        /// </summary>
        [Column("FEEPRICEMARK")]
        public int? FeePriceMark { get; set; }

        #endregion

        #region 扩展操作

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // A new search record gets a GUID key and delete mark 0; the mark fields stay as the
            // caller set them.
            this.CustomerShopSearchId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.DeleteMark = 0;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key and ModifyDate change; CreateDate and DeleteMark are not touched.
            this.CustomerShopSearchId = keyValue;
            this.ModifyDate = DateTime.Now;
        }

        #endregion

    }
}
