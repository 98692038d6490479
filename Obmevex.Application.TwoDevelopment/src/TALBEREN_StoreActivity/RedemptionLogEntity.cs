using System;
using TALBEREN.Application.ToolEntity;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

///描  述：兑奖记录表
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    ///<summary> 兑奖记录表 </summary>
    [Table("Store_RedemptionLog")]
    public class RedemptionLogEntity
    {

        #region  实体成员
        /// <summary>
        /// REDEMPTIONLOGID
        /// </summary>
        [Column("REDEMPTIONLOGID")]
        public string RedemptionLogId { get; set; }
        /// <summary>
        /// REDEMPTIONNO
        /// </summary>
        [Column("REDEMPTIONNO")]
        public string RedemptionNo { get; set; }
        /// <summary>
        /// CUSTOMERID
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// ACCOUNTID
        /// </summary>
        [Column("ACCOUNTID")]
        public string AccountId { get; set; }
        /// <summary>
        /// CUSTOMERCLERKID
        /// </summary>
        [Column("CUSTOMERCLERKID")]
        public string CustomerClerkId { get; set; }

        /// <summary>
        /// ACTIVITYID
        /// </summary>
        [Column("ACTIVITYID")]
        public string ActivityId { get; set; }
        /// <summary>
        /// AWARDID
        /// </summary>
        [Column("AWARDID")]
        public string AwardId { get; set; }
        /// <summary>
        /// PRIZEID
        /// </summary>
        [Column("PRIZEID")]
        public string PrizeId { get; set; }
        /// <summary>
        /// AWARDTITLE
        /// </summary>
        [Column("AWARDTITLE")]
        public string AwardTitle { get; set; }
        /// <summary>
        /// PRIZETYPE
        /// </summary>
        [Column("PRIZETYPE")]
        public int? PrizeType { get; set; }

        /// <summary>
        /// COVERPICTURE
        /// </summary>
        [Column("COVERPICTURE")]
        public string CoverPicture { get; set; }
        /// <summary>
        /// QUANTITY
        /// </summary>
        [Column("QUANTITY")]
        public int? Quantity { get; set; }
        /// <summary>
        /// GOLDSCORE
        /// </summary>
        [Column("GOLDSCORE")]
        public int? GoldScore { get; set; }
        /// <summary>
        /// INTEGRAL
        /// </summary>
        [Column("INTEGRAL")]
        public int? Integral { get; set; }
        /// <summary>
        /// CASH
        /// </summary>
        [Column("CASH")]
        public int? Cash { get; set; }
        /// <summary>
        /// TITLE
        /// </summary>
        [Column("TITLE")]
        public string Title { get; set; }
        /// <summary>
        /// REDEMPTIONENDDATE
        /// </summary>
        [Column("REDEMPTIONENDDATE")]
        public string RedemptionEndDate { get; set; }
        /// <summary>
        /// REMARKS
        /// </summary>
        [Column("REMARKS")]
        public string Remarks { get; set; }
        /// <summary>
        /// PROCESSMARK
        /// </summary>
        [Column("PROCESSMARK")]
        public int? ProcessMark { get; set; }

        /// <summary>
        /// ENABLEDMARK
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// CREATEDATE
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// CREATEUSERID
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// CREATEUSERNAME
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// MODIFYDATE
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// MODIFYUSERID
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// MODIFYUSERNAME
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion

        #region  扩展操作

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // A new Guid string is always assigned, so any id the caller set before Create is
            // overwritten.
            this.RedemptionLogId = Guid.NewGuid().ToString();
            // This is local server time from DateTime.Now, not UTC.
            this.CreateDate = DateTime.Now;
            // New records start enabled (1). The prize status 1 filter in the service only matches
            // rows with EnabledMark = 1.
            this.EnabledMark = 1;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from the argument, replacing whatever id the entity carried.
            // CreateDate and the creator fields are left as they are.
            this.RedemptionLogId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
