using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 抽奖活动的所属账户表
    /// Store_ActiveAccount
    /// </summary>
    [Table("Store_ActiveAccount")]
    public class ActiveAccountEntity 
    {
        /// <summary>
        /// 账户Id
        /// </summary>
        [Column("ACCOUNTID")]
        public string AccountId { get; set; }
        /// <summary>
        /// 客户号
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 抽奖活动分类1、大转盘2、九宫格3、刮刮卡
        /// </summary>
        [Column("CATEGORY")]
        public int? Category { get; set; }
        /// <summary>
        /// 访客Id
        /// </summary>
        [Column("VISITID")]
        public string VisitId { get; set; }
        /// <summary>
        /// 微信昵称
        /// </summary>
        [Column("NICKNAME")]
        public string NickName { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        [Column("MOBILE")]
        public string Mobile { get; set; }
        /// <summary>
        /// 金币积分
        /// </summary>
        [Column("GOLDSCORE")]
        public int? GoldScore { get; set; }
        /// <summary>
        /// 会员积分
        /// </summary>
        [Column("INTEGRAL")]
        public int? Integral { get; set; }
        /// <summary>
        /// 有效标志
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Column("REMARKS")]
        public string Remarks { get; set; }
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
        /// 创造实体
        /// </summary>
        public void Create()
        {
            // New accounts always start enabled, with a fresh GUID key and the current time as
            // CreateDate.
            this.AccountId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
        }
        /// <summary>
        /// 修改实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void Modify(string keyValue)
        {
            // Only the key is reset here. No modify timestamp is kept, because this record has no
            // such column.
            this.AccountId = keyValue;
        }
    }
}
