using System;
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
	/// 描 述：推荐商品     
	/// </summary>
    [Table("Store_ProductTops")]
    public class ProductTopsEntity
    {
        #region 实体成员
        /// <summary>
        /// TOP_ID
        /// </summary>
        [Column("PRODUCTTOPID")]
        public string ProductTopId { get; set; }
        /// <summary>
        /// 内码
        /// </summary>
        [Column("ENCODE")]
        public string EnCode { get; set; }        
        /// <summary>
        /// 渠道
        /// </summary>
        [Column("CHANNELCODE")]
        public string ChannelCode { get; set; }
        /// <summary>
        /// 专题ID
        /// </summary>
        [Column("CATEGORYID")]
        public int? CategoryId { get; set; }
        /// <summary>
        /// 模块标题
        /// </summary>
        [Column("TOPTITLE")]
        public string TopTitle { get; set; }
        /// <summary>
        /// 模块副标题
        /// </summary>
        [Column("TOPSUBTITLE")]
        public string TopSubTitle { get; set; }
        /// <summary>
        /// 专题导航专题标识
        /// </summary>
        [Column("NAVCATEGROYID")]
        public int? NavCategroyId { get; set; }
        /// <summary>
        /// 导航图标路径
        /// </summary>
        [Column("NAVPICTURE")]
        public string NavPicture { get; set; }
        /// <summary>
        /// 导航选中图标路径
        /// </summary>
        [Column("NAVPICTURESELECT")]
        public string NavPictureSelect { get; set; }
        /// <summary>
        /// 推荐商品显示数量
        /// </summary>
        [Column("TOPNUMS")]
        public int? TopNums { get; set; }
        /// <summary>
        /// 随机标记,1是,0否
        /// </summary>
        [Column("RANDOMMARK")]
        public int? RandomMark { get; set; }
        /// <summary>
        /// 有效标志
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
        /// <summary>
        /// 创建人员
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人名称
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改人员
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改名称
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
		/// 新增预处理数据
		/// </summary>
        public void Create()
        {
            // A new row always gets a fresh GUID key, enabled (1) and not deleted (0), overwriting
            // any values the caller set.
            this.ProductTopId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
            this.DeleteMark = 0;
        }
        /// <summary>
        /// 修改预处理数据
        /// </summary>
        /// <param name="keyValue">编辑主键</param>
        public void Modify(string keyValue)
        {
            // Only the key and modify date are set on edit; creator fields and flags keep whatever
            // the caller's entity holds and are written by the update.
            this.ProductTopId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
