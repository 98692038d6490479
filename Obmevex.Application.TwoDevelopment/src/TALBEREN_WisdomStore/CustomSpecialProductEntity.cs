/*
 * Maps one row of Store_CustomSpecialProduct, which links a special zone (SpecialMainId) to one
 * item named by DataId. StoreCustomSpecialMainService builds these from request products, calls
 * Create on each before a batch insert, and deletes them by SpecialMainId.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_CustomSpecialProduct")]
    public class CustomSpecialProductEntity
    {
        #region 实体成员
        /// <summary>
        /// 主键
        /// </summary>
        [Column("SPECIALPRODUCTID")]
        public string SpecialProductId { get; set; }
        /// <summary>
        /// 专区主键
        /// </summary>
        [Column("SPECIALMAINID")]
        public string SpecialMainId { get; set; }
        /// <summary>
        /// 数据类型（1商品2商品分类3商品品牌）
        /// </summary>
        [Column("DATACATEGORY")]
        public int? DataCategory { get; set; }
        /// <summary>
        /// 数据主键ID(商品表的主键)
        /// </summary>

        [Column("DATAID")]
        public string DataId { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>

        [Column("DATANAME")]
        public string DataName { get; set; }
        /// <summary>
        /// 有效标志
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        #endregion

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // Create overwrites the key, CreateDate, EnabledMark and SortCode, so any values a
            // caller set beforehand are lost. For example, an item built with EnabledMark 1 and no
            // SortCode is inserted with SortCode 99.
            this.SpecialProductId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
            this.SortCode = 99;
            
        }
        /// <summary>
        /// 编辑调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key is set here. CreateDate, EnabledMark and SortCode keep the values the
            // caller gave them.
            this.SpecialProductId = keyValue;
            
        }

    }
}
