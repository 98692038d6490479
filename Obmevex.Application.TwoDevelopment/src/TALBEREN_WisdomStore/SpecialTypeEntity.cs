/*
 * Maps one row of the Store_SpecialType table onto properties through column attributes, and
 * carries an unmapped DataId alongside it. Create fills in the fields a new row needs before it is
 * inserted, while Modify only stamps the key so that an update targets an existing row.
 */
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
	/// <summary>
	/// band-活动样式分类
	/// </summary>
	[Table("Store_SpecialType")]
	public class SpecialTypeEntity
	{
		#region Model
		/// <summary>
		/// 活动样式分类ID
		/// </summary>    
		[Column("SPECIALTYPEID")]
		public string SpecialTypeId { get; set; }
		/// <summary>
		/// 活动ID
		/// </summary>    
		[Column("SPECIALMAINID")]
		public string SpecialMainId { get; set; }
		/// <summary>
		/// 类型标签名称
		/// </summary>    
		[Column("TYPENAME")]
		public string TypeName { get; set; }
		/// <summary>
		/// 数据类别（0.分类，1.自定义），后面保留品牌，商品，频道等
		/// </summary>    
		[Column("DATACATEGORY")]
		public int? DataCategory { get; set; }
        /// <summary>
        /// 有效标识
        /// </summary>    
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 删除标志
        /// </summary>    
        [Column("DELETEMARK")]
		public int? DeleteMark { get; set; }
		/// <summary>
		/// 排序码
		/// </summary>    
		[Column("SORTCODE")]
		public int? SortCode { get; set; }
		/// <summary>
		/// 创建日期
		/// </summary>    
		[Column("CREATEDATE")]
		public DateTime? CreateDate { get; set; }
        #endregion

        #region 扩展字段
        /// <summary>
        /// 数据Ids
        /// </summary>  
        [NotMapped]
        public string DataId { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// Gives the row a fresh GUID key, the local current time, enabled (1) and not deleted (0).
        /// Calling it on an existing entity replaces that entity's key.
        /// </summary>
        public void Create()
        {
            this.SpecialTypeId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // A sort code the caller has set is kept; only one that counts as empty falls back to
            // 99.
            if (this.SortCode.IsEmpty())
            {
                this.SortCode = 99;
            }
        }
        /// <summary>
        /// Sets nothing but the key, so CreateDate and the marks keep whatever values the caller
        /// supplied.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.SpecialTypeId = keyValue;
        }
        #endregion
    }
}
