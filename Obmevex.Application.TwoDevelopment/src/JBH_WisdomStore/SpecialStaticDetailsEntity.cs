/*
 * Maps one row of Store_SpecialStaticDetails, a detail item that belongs to a main record through
 * SpecialStaticMainId. It carries pixel position and size, two groups of link fields (Stack* and
 * Data*), and status, sort and creation columns. Create fills the key and the default state before
 * an insert, and Modify only sets the key before an update. The service's SaveModel picks between
 * the two by whether an item's SpecialStaticDetailId is empty.
 */
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;


namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_SpecialStaticDetails")]
    public class SpecialStaticDetailsEntity
    {
        /// <summary>
        /// 专题静态详情表
        /// </summary>
        [Column("SPECIALSTATICDETAILID")]
        public String SpecialStaticDetailId { get; set; }

        /// <summary>
        /// 专题详情主键
        /// </summary>
        [Column("SPECIALSTATICMAINID")]
        public String SpecialStaticMainId { get; set; }

        /// <summary>
        /// 坐标X位置，换算px
        /// </summary>
        [Column("POINTXPX")]
        public Int32? PointXPx { get; set; }

        /// <summary>
        /// 坐标y位置，换算px
        /// </summary>
        [Column("POINTYPX")]
        public Int32? PointYPx { get; set; }

        /// <summary>
        /// 像素宽度
        /// </summary>
        [Column("WIDEPX")]
        public Int32? WidePx { get; set; }

        /// <summary>
        /// 像素高度
        /// </summary>
        [Column("HIGHPX")]
        public Int32? HighPx { get; set; }

        /// <summary>
        /// 跳转堆栈标记
        /// </summary>
        [Column("STACKMARK")]
        public Int32? StackMark { get; set; }

        /// <summary>
        /// 堆栈跳转类型
        /// </summary>
        [Column("STACKCATEGORYID")]
        public Int32? StackCategoryId { get; set; }

        /// <summary>
        /// 堆栈跳转链接内容
        /// </summary>
        [Column("STACKURL")]
        public String StackUrl { get; set; }

        /// <summary>
        /// 跳转详情标记
        /// </summary>
        [Column("DATAMARK")]
        public Int32? DataMark { get; set; }

        /// <summary>
        /// 跳转名称
        /// </summary>
        [Column("DATANAME")]
        public String DataName { get; set; }

        /// <summary>
        /// 跳转详情类型
        /// </summary>
        [Column("DATACATEGORYID")]
        public Int32? DataCategoryId { get; set; }

        /// <summary>
        /// 详情数据
        /// </summary>
        [Column("DATAID")]
        public String DataId { get; set; }

        /// <summary>
        /// 启用标记
        /// </summary>
        [Column("ENABLEDMARK")]
        public Int32? EnabledMark { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>
        [Column("DELETEMARK")]
        public Int32? DeleteMark { get; set; }

        /// <summary>
        /// 排序码
        /// </summary>
        [Column("SORTCODE")]
        public Int32? SortCode { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 新建事件
        /// </summary>
        public void Create()
        {
            // A new GUID string becomes the key, so callers leave SpecialStaticDetailId empty for
            // new items; SaveModel uses exactly that emptiness to send an item here.
            this.SpecialStaticDetailId = Guid.NewGuid().ToString();
            // Creation time is local server time from DateTime.Now, not UTC.
            this.CreateDate = DateTime.Now;
            // New items always start enabled (1) and not deleted (0), overwriting whatever the
            // caller sent.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // A sort code the caller supplied is kept, so 5 stays 5; only when IsEmpty reports
            // none does it default to 99.
            if (this.SortCode.IsEmpty())
            {
                this.SortCode = 99;
            }
        }

        /// <summary>
        /// 修改实体
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key is set; this entity has no modify-time or modifier columns, so nothing
            // else is stamped before an update.
            this.SpecialStaticDetailId = keyValue;
        }
    }
}
