/*
 * Maps a row of Store_SpecialDetails, which ties a style id (SpecialTypeId) to a data item by id
 * and name, and prepares it for saving. Create assigns a GUID key, the creation time, enabled and
 * not-deleted flags and a default sort code. Modify only sets the key, because the type has no
 * modify-time or modify-user columns.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;
using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_SpecialDetails")]
    public class SpecialDetailsEntity
    {
        /// <summary>
        /// 主键
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("SPECIALDETAILID")]
        public string SpecialDetailId { get; set; }
        /// <summary>
        /// 样式Id
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("SPECIALTYPEID")]
        public string SpecialTypeId { get; set; }
        /// <summary>
        /// 数据Id
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("DATAID")]
        public string DataId { get; set; }
        /// <summary>
        /// 数据名称
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("DATANAME")]
        public string DataName { get; set; }
        /// <summary>
        /// 启用标志
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 删除标志
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 预处理添加
        /// </summary>
        public void Create()
        {
            // Any key already on the entity is replaced by a fresh GUID string.
            this.SpecialDetailId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // Unlike ActivityContentEntity, the fallback goes through the IsEmpty extension from
            // Obmevex.Util rather than a null-coalescing check. When IsEmpty reports the sort code
            // empty, 99 is stored; an explicit value such as 5 is kept.
            if (this.SortCode.IsEmpty())
            {
                this.SortCode = 99;
            }
        }
        /// <summary>
        /// 预处理修改
        /// </summary>
        public void Modify(string keyValue)
        {
            // No audit stamping happens on update; keyValue alone decides which row is written.
            this.SpecialDetailId = keyValue;
        }
    }
}
