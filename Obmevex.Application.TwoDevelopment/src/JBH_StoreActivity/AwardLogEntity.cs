using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// Record of an award won, linking the award, the activity and the member account. It is mapped
    /// by the upper-case names in the Column attributes.
    /// </summary>
    [Table("Store_AwardLog")]
    public class AwardLogEntity
    {
        #region 获取/设置 字段值
        /// <summary>
        /// 主键
        /// </summary>
        /// <returns></returns>
        [Column("AWARDLOGID")]
        public string AwardLogId { get; set; }
        /// <summary>
        /// 奖项主键ID
        /// </summary>
        /// <returns></returns>
        [Column("AWARDID")]
        public string AwardId { get; set; }
        /// <summary>
        /// 活动ID
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVITYID")]
        public string ActivityId { get; set; }
        /// <summary>
        /// 参与活动会员的ID
        /// </summary>
        /// <returns></returns>
        [Column("ACCOUNTID")]
        public string AccountId { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        /// <returns></returns>
        [Column("REMARKS")]
        public string Remarks { get; set; }
        /// <summary>
        /// 有效标志：[0]-无效 [1]-正常
        /// </summary>
        /// <returns></returns>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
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
            // New key as a GUID string with local-time CreateDate. EnabledMark is set to 1
            // (normal) so new logs start out valid.
            this.AwardLogId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
        }
        /// <summary>
        /// 修改操作
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key is set on update. EnabledMark and the audit fields keep whatever the
            // caller supplied.
            this.AwardLogId = keyValue;
        }
        #endregion
    }
}
