using System;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System.ComponentModel.DataAnnotations.Schema;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：活动内容主表
    /// </summary>
    [Table("Store_ActivityContentMain")]
    public class ActivityContentMainEntity
    {
        #region 实体成员
        /// <summary>
        /// 主键
        /// </summary>
        [Column("ACTIVITYCONTENTMAINID")]
        public string ActivityContentMainId{ get; set; }
        /// <summary>
        /// 编号
        /// </summary>
        [Column("ACTCODENO")]
        public string ActCodeNo{ get; set; }
        /// <summary>
        /// 商家编号
        /// </summary>
        [Column("STORECUSTOMERID")]
        public string StoreCustomerId{ get; set; }
        /// <summary>
        /// 栏目编号
        /// </summary>
        [Column("CATEGORYID")]
        public string CategoryId{ get; set; }
        /// <summary>
        /// 主标题
        /// </summary>
        [Column("TITLE")]
        public string Title{ get; set; }
        /// <summary>
        /// 副标题
        /// </summary>
        [Column("SUBTITLE")]
        public string SubTitle{ get; set; }
        /// <summary>
        /// 标题样式
        /// </summary>
        [Column("TITLESTYLE")]
        public string TitleStyle{ get; set; }
        /// <summary>
        /// 封面图
        /// </summary>
        [Column("COVERPICTURE")]
        public string CoverPicture{ get; set; }
        /// <summary>
        /// 关键词
        /// </summary>
        [Column("ACTKEYWORDS")]
        public string ActKeywords{ get; set; }
        /// <summary>
        /// 内容摘要
        /// </summary>
        [Column("ACTDESCRIPTION")]
        public string ActDescription{ get; set; }
        /// <summary>
        /// 宽屏转固定宽度设置
        /// </summary>
        [Column("CONTENTWIDTH")]
        public string ContentWidth{ get; set; }
        /// <summary>
        /// 宽屏转固定宽度数据
        /// </summary>
        [Column("CONTENTWIDTHDATA")]
        public string ContentWidthData{ get; set; }
        /// <summary>
        /// 窄屏设置
        /// </summary>
        [Column("CONTENTNARROW")]
        public string ContentNarrow{ get; set; }
        /// <summary>
        /// 窄屏数据
        /// </summary>
        [Column("CONTENTNARROWDATA")]
        public string ContentNarrowData{ get; set; }
        /// <summary>
        /// 活动开始日期
        /// </summary>
        [Column("STARTDATE")]
        public DateTime? StartDate{ get; set; }
        /// <summary>
        /// 活动结束日期
        /// </summary>
        [Column("ENDDATE")]
        public DateTime? EndDate{ get; set; }
        /// <summary>
        /// 跳转标记
        /// </summary>
        [Column("TOMARK")]
        public int?  ToMark{ get; set; }
        /// <summary>
        /// 跳转url
        /// </summary>
        [Column("TOURL")]
        public string ToUrl{ get; set; }
        /// <summary>
        /// 有效标志
        /// </summary>
        [Column("ENABLEDMARK")]
        public int?  EnabledMark{ get; set; }
        /// <summary>
        /// 删除标志
        /// </summary>
        [Column("DELETEMARK")]
        public int?  DeleteMark{ get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        [Column("SORTCODE")]
        public int?  SortCode{ get; set; }
        /// <summary>
        /// 系统标志
        /// </summary>
        [Column("SYSTEMMARK")]
        public int?  SystemMark{ get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate{ get; set; }
        /// <summary>
        /// 创建人Id
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId{ get; set; }
        /// <summary>
        /// 创建人名称
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName{ get; set; }
        /// <summary>
        /// 维护时间
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate{ get; set; }
        /// <summary>
        /// 维护人Id
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId{ get; set; }
        /// <summary>
        /// 维护人名称
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName{ get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 创建
        /// </summary> 
        public void Create()
        {
            // A new Guid string becomes the primary key, so any key already set on the entity is
            // overwritten.
            this.ActivityContentMainId = Guid.NewGuid().ToString();
            // Local server time, not UTC.
            this.CreateDate = DateTime.Now;
            // Needs a logged-in user; the creator id and name are copied from the current login.
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // New records start enabled and not deleted, and with sort code 99.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="keyValue"></param> 
        public void Modify(string keyValue)
        {
            // The key passed in replaces the entity's own id, so the update targets keyValue.
            this.ActivityContentMainId = keyValue;
            this.ModifyDate = DateTime.Now;
            // Only the modify fields are set here; the create fields keep whatever values the
            // entity already holds.
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
