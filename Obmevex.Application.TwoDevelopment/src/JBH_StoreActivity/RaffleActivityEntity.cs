using SqlSugar;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 活动标识
    ///  Store_RaffleActivity 
    /// </summary>
    [Table("Store_RaffleActivity")]
    public class RaffleActivityEntity
    {
        /// <summary>
        /// 活动标识
        /// </summary>
        [Column("ACTIVITYID")]
        public string ActivityId { get; set; }
        /// <summary>
        /// 客户号
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 分类Id 1大转盘，2九宫格，3刮刮卡
        /// </summary>
        [Column("CATEGORYID")]
        public int? CategoryId { get; set; }
        /// <summary>
        /// 活动标题
        /// </summary>
        [Column("TITLE")]
        public string Title { get; set; }
        /// <summary>
        /// 活动简介
        /// </summary>
        [Column("SUBTITLE")]
        public string SubTitle { get; set; }
        /// <summary>
        /// 总概率
        /// </summary>
        [Column("TOTALPROBABILITY")]
        public int? TotalProbability { get; set; }
        /// <summary>
        /// 背景图片
        /// </summary>
        [Column("BACKGROUNDIMAGE")]
        public string BackgroundImage { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        [Column("STARTDATE")]
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        [Column("ENDDATE")]
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// 兑换类型 1固定日期 2活动结束可领取
        /// </summary>
        [Column("REDEMPTIONTYPE")]
        public int? RedemptionType { get; set; }
        /// <summary>
        /// 自动过期天数
        /// </summary>
        [Column("REDEMPTIONDAY")]
        public int? RedemptionDay { get; set; }
        /// <summary>
        /// 兑换过期时间
        /// </summary>
        [Column("REDEMPTIONENDDATE")]
        public DateTime? RedemptionEndDate { get; set; }
        /// <summary>
        /// 主体样式ID，移动端
        /// </summary>
        [Column("STYLEMAINID")]
        public string StyleMainId { get; set; }
        /// <summary>
        /// 抽奖入口样式ID，移动端
        /// </summary>
        [Column("DRAWENTRY")]
        public string DrawEntry {get;set;}
        /// <summary>
        /// 自定义参数A，json
        /// </summary>
        [Column("PARAMETERA")]
        public string ParameterA { get; set; }
        /// <summary>
        /// 自定义参数B，json
        /// </summary>
        [Column("PARAMETERB")]
        public string ParameterB { get; set; }
        /// <summary>
        /// 有效标志
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 上线标志
        /// </summary>
        [Column("ONLINEMARK")]
        public int? OnLineMark { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建用户主键
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改用户主键
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        /// <summary>
        /// 创造实体
        /// </summary>
        public void Create()
        {
            // Only the key and creation date are set here; the creator fields and flags are left
            // as the caller supplied them. The key is a fresh GUID string, so callers decide
            // insert versus update by whether ActivityId is empty.
            this.ActivityId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// 修改实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void Modify(string keyValue)
        {
            // The caller's key overwrites whatever ActivityId the entity carried, so the update
            // targets the row named by keyValue. Only ModifyDate is stamped; CreateDate is left
            // untouched.
            this.ActivityId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
