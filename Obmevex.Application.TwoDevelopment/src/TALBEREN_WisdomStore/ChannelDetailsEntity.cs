using System;
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// One detail rule: it links a good, category or brand (DataCategory/DataId) to an activity
    /// type within one virtual channel.
    /// </summary>
    [Table("Store_ChannelDetails")]
    public class ChannelDetailsEntity  
    {
        #region 实体成员
        /// <summary>
		/// 渠道细则ID
		/// </summary>
		[Column("CHANNELDETAILID")]
        public string ChannelDetailId { get; set; }
        /// <summary>
        /// 虚拟渠道ID
        /// </summary>
        [Column("ACTIVECHANNELID")]
        public string ActiveChannelId { get; set; }
        /// <summary>
        /// 数据类型(1.商品 2.商品分类 3.品牌)
        /// </summary>
        [Column("DATACATEGORY")]
        public int? DataCategory { get; set; }
        /// <summary>
        /// 数据ID
        /// </summary>
        [Column("DATAID")]
        public string DataId { get; set; }
        /// <summary>
        /// 活动类别(1.商品加价购换购 2.优惠券福利 3.闪购活动)
        /// </summary>
        [Column("ACTIVECATEGORYID")]
        public int? ActiveCategoryId { get; set; }
        /// <summary>
        /// 有效性(1.是0.否)
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 是否缺省
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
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
        /// <summary>
        /// 创建人Id
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建者
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改人名称
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }

        /// <summary>
        /// Display-only value that is not stored in Store_ChannelDetails.
        /// </summary>
        [NotMapped]
        public string Title { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 新建调用
        /// </summary>
        public void Create()
        {
            // A new GUID each call, so calling Create again on a saved entity makes a fresh row
            // identity.
            this.ChannelDetailId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // SortCode is set to 1 only when the caller left it empty, so an explicit value such
            // as 0 is kept only if IsEmpty does not treat it as empty.
            if (this.SortCode.IsEmpty()) { this.SortCode = 1; }
        }
        /// <summary>
        /// 编辑调用
        /// </summary>
        /// <param name="keyValue"></param>
        public void Modify(string keyValue)
        {
            // Takes the key from the caller rather than the body, so the row that gets updated is
            // the one named by keyValue.
            this.ChannelDetailId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion

    }
}
