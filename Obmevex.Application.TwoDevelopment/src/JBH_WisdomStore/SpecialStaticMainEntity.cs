/*
 * Maps one row of Store_SpecialStaticMain, the header record of a special-static page: owning
 * customer, titles, cover and background images, share texts, a validity window, status flags and
 * audit columns. Create runs before an insert and Modify before an update, and each stamps audit
 * data from the current login through LoginUserInfo.Get. Both read userInfo members right after
 * that call, so a null return would throw there. Detail rows point back to this record through
 * SpecialStaticMainId.
 */
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;


namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_SpecialStaticMain")]
    public class SpecialStaticMainEntity
    {
        /// <summary>
        /// 专题静态主表
        /// </summary>
        [Column("SPECIALSTATICMAINID")]
        public String SpecialStaticMainId { get; set; }

        /// <summary>
        /// 客户
        /// </summary>
        [Column("CUSTOMERID")]
        public String CustomerId { get; set; }

        /// <summary>
        /// 活动名称
        /// </summary>
        [Column("TITLE")]
        public String Title { get; set; }

        /// <summary>
        /// 活动副标题
        /// </summary>
        [Column("SUBTITLE")]
        public String SubTitle { get; set; }

        /// <summary>
        /// 活动封面
        /// </summary>
        [Column("COVERPICTURE")]
        public String CoverPicture { get; set; }

        /// <summary>
        /// 内页背景
        /// </summary>
        [Column("BACKPICTURE")]
        public String BackPicture { get; set; }

        /// <summary>
        /// 活动类型
        /// </summary>
        [Column("CATEGORYID")]
        public Int32? CategoryId { get; set; }

        /// <summary>
        /// 分享小图标
        /// </summary>
        [Column("SHARELOGO")]
        public String ShareLogo { get; set; }

        /// <summary>
        /// 分享标题
        /// </summary>
        [Column("SHARETITLE")]
        public String ShareTitle { get; set; }

        /// <summary>
        /// 分享描述
        /// </summary>
        [Column("SHAREDESCRIPTION")]
        public String ShareDescription { get; set; }

        /// <summary>
        /// 有效期开始日期
        /// </summary>
        [Column("STARTDATE")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// 有效期结束日期
        /// </summary>
        [Column("ENDDATE")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// 启用标记
        /// </summary>
        [Column("ENABLEDMARK")]
        public Int32? EnabledMark { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>
        [Column("DELETEMARK")]
        public Int32? DeleteMark { get; set; }

        /// <summary>
        /// 排序码
        /// </summary>
        [Column("SORTCODE")]
        public Int32? SortCode { get; set; }

        /// <summary>
        /// 含详情内容标记
        /// </summary>
        [Column("CONTENTMARK")]
        public Int32? ContentMark { get; set; }

        /// <summary>
        /// 专题内容id
        /// </summary>
        [Column("CONTENTID")]
        public String ContentId { get; set; }

        /// <summary>
        /// 是否常量商管理 0-否，1-是
        /// </summary>
        [Column("PRODUCTEDITMARK")]
        public Int32? ProductEditMark { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 创建人员
        /// </summary>
        [Column("CREATEUSERID")]
        public String CreateUserId { get; set; }

        /// <summary>
        /// 创建人名
        /// </summary>
        [Column("CREATEUSERNAME")]
        public String CreateUserName { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 修改人员
        /// </summary>
        [Column("MODIFYUSERID")]
        public String ModifyUserId { get; set; }

        /// <summary>
        /// 修改人名
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public String ModifyUserName { get; set; }

        /// <summary>
        /// 新建事件
        /// </summary>
        public void Create()
        {
            // Any key the caller set is replaced by a new GUID string, so Create suits inserts
            // only.
            this.SpecialStaticMainId = Guid.NewGuid().ToString();
            // Creation time is local DateTime.Now, and the creator comes from the logged-in user;
            // the Modify* columns are left as they are.
            this.CreateDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // Status is forced to enabled and not deleted on every insert.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // The default sort code of 99 applies only when the caller gave none; an explicit 5
            // stays 5.
            if (this.SortCode.IsEmpty())
            {
                this.SortCode = 99;
            }
        }

        /// <summary>
        /// 修改实体
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from the caller rather than the entity body, so the row named by
            // keyValue is the one updated even if the posted SpecialStaticMainId differs.
            this.SpecialStaticMainId = keyValue;
            // Only the Modify* audit columns are stamped, from local time and the logged-in user;
            // Create* fields, status and sort code keep whatever values the entity carries.
            this.ModifyDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
    }
}
