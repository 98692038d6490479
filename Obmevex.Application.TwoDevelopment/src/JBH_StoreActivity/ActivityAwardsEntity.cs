using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{ 
    /// <summary>
    /// One award tier of a prize-draw campaign, mapped to Store_ActivityAwards. The Column
    /// attributes give the upper-case column names the repository maps to.
    /// </summary>
    [Table("Store_ActivityAwards")]
    public class ActivityAwardsEntity 
    {
        #region 获取/设置 字段值
        /// <summary>
        /// 主键
        /// </summary>
        /// <returns></returns>
        [Column("AWARDID")]
        public string AwardId { get; set; }
        /// <summary>
        /// 活动/抽奖ID
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVITYID")]
        public string ActivityId { get; set; }
        /// <summary>
        /// 概率
        /// </summary>
        /// <returns></returns>
        [Column("PROBABILITY")]
        public decimal Probability { get; set; }
        /// <summary>
        /// 奖项类型(1:实物 2：虚拟 3：谢谢惠顾)
        /// </summary>
        /// <returns></returns>
        [Column("PRIZECATEGORY")]
        public int? PrizeCategory { get; set; }
        /// <summary>
        /// 已选奖品ID，奖品类型为4时对应优惠券ID
        /// </summary>
        /// <returns></returns>
        [Column("PRIZEID")]
        public string PrizeId { get; set; }
        /// <summary>
        /// 奖项物品类型，实物对应为null，虚拟对应为[9]-积分,[15]-电影票,[10]-优惠券,[12]-现金；谢谢惠顾对应[14]-3
        /// </summary>
        /// <returns></returns>
        [Column("PRIZETYPE")]
        public int? PrizeType { get; set; }
        /// <summary>
        /// 奖项标题
        /// </summary>
        /// <returns></returns>
        [Column("AWARDTITLE")]
        public string AwardTitle { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        /// <returns></returns>
        [Column("COVERPICTURE")]
        public string CoverPicture { get; set; }
        /// <summary>
        /// 领取方式(1:到店领取、2:兑换码)
        /// </summary>
        /// <returns></returns>
        [Column("ACCEPTTYPE")]
        public int? AcceptType { get; set; }
        /// <summary>
        /// 多个奖项时排序大小,null代表小奖项
        /// </summary>
        /// <returns></returns>
        [Column("PRIZELEVEL")]
        public int? PrizeLevel { get; set; }
        /// <summary>
        /// 某个奖项总的奖品数量
        /// </summary>
        /// <returns></returns>
        [Column("PRIZESNUMBER")]
        public int? PrizesNumber { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        /// <returns></returns>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 存储integer值预留字段
        /// </summary>
        /// <returns></returns>
        [Column("RETURNVALUEA")]
        public int? ReturnValueA { get; set; }
        /// <summary>
        /// 存储string值预留字段
        /// </summary>
        /// <returns></returns>
        [Column("RETURNVALUEB")]
        public string ReturnValueB { get; set; }
        /// <summary>
        /// 存储decimal值预留字段
        /// </summary>
        /// <returns></returns>
        [Column("RETURNVALUEC")]
        public decimal? ReturnValueC { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        /// <returns></returns>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        /// <returns></returns>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人名称
        /// </summary>
        /// <returns></returns>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 创建操作
        /// </summary>
        public void Create()
        {
            // New key as a GUID string; CreateDate uses local server time. Nothing else, including
            // CreateUserId, is filled in here.
            this.AwardId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// 修改操作
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key is set. No audit field changes on update.
            this.AwardId = keyValue;
        }
        #endregion
    }
}
