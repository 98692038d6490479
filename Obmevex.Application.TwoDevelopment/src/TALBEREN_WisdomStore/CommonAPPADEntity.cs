/*
 * Maps one advertisement row of the Store_CommonAPPAD table to properties through column
 * attributes. StoreCustomerName is marked NotMapped, so a joined query can fill it but it is not
 * treated as a table column. Create and Modify stamp the audit fields from the current login user,
 * and the service calls one of them before it inserts or updates the entity. Create also assigns a
 * fresh key and default marks. Modify takes the key from its argument, so the update that follows
 * addresses an existing row.
 */
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    using Obmevex.Util;
    using System;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// The marks are nullable ints, so a row read back can hold null apart from 0. DeleteMark 1 is
    /// the soft-delete flag that the service's list queries leave out.
    /// </summary>
    [Table("Store_CommonAPPAD")]
    public class CommonAPPADEntity
    {
        #region Model
        /// <summary>
        /// 自动生成自动,不需要手动录入
        /// </summary>
        [Column("APPADID")] 
        public string APPADId { get; set; }
        /// <summary>
        /// 所属租户ID
        /// </summary>
        [Column("STORECUSTOMERID")] 
        public string StoreCustomerId { get; set; }
        /// <summary>
        /// 广告标题
        /// </summary>
        [Column("TITLE")] 
        public string Title { get; set; }
        /// <summary>
        /// 所属类别
        /// </summary>
        [Column("CATEGORYID")] 
        public string CategoryId { get; set; }
        /// <summary>
        /// 1.全局广告，2本店专用
        /// </summary>
        [Column("GLOBALMARK")] 
        public int? GlobalMark { get; set; }
        /// <summary>
        /// 广告图片
        /// </summary>
        [Column("FILEURL")] 
        public string FileUrl { get; set; }
        /// <summary>
        /// 图片等比缩小操作参数
        /// </summary>
        [Column("FILEPARAMETERJSON")] 
        public string FileParameterJson { get; set; }
        /// <summary>
        /// 图片坐标
        /// </summary>
        [Column("FILECOORDINATEJSON")] 
        public string FileCoordinateJson { get; set; }
        /// <summary>
        /// 当广告标记为1的时候将链接更新到此字段字段(图文标记)
        /// </summary>
        [Column("ADLINKURL")] 
        public string ADLinkUrl { get; set; }
        /// <summary>
        /// 1服务流程，2图文列表(图文,商品地址，视频，产品详情，文章,rtsp,首页,图文)(链接标记)
        /// </summary>
        [Column("ADLINKMARK")] 
        public int? ADLinkMark { get; set; }
        /// <summary>
        /// 浏览次数
        /// </summary>
        [Column("BROWSENUMS")] 
        public int? BrowseNums { get; set; }
        /// <summary>
        /// 商超
        /// </summary>
        [Column("SHOPMARK")] 
        public int? ShopMark { get; set; }
        /// <summary>
        /// 系统标记(1是系统按钮广告,0或者为空为普通广告)
        /// </summary>
        [Column("SYSTEMMARK")] 
        public int? SystemMark { get; set; }
        /// <summary>
        /// 启用标志
        /// </summary>
        [Column("ENABLEDMARK")] 
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 删除标志0 正常  1删除
        /// </summary>
        [Column("DELETEMARK")] 
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 广告排序
        /// </summary>
        [Column("SORTCODE")] 
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建时间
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
        /// 最后修改时间
        /// </summary>
        [Column("MODIFYDATE")] 
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 最后修改用户
        /// </summary>
        [Column("MODIFYUSERID")] 
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 最后修改用户
        /// </summary>
        [Column("MODIFYUSERNAME")] 
        public string ModifyUserName { get; set; }



        /// <summary>
        /// 租户名
        /// </summary>
        [NotMapped]
        public string StoreCustomerName { get; set; }

        #endregion

        #region 扩展操作

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // A new GUID string becomes the key, so any APPADId the caller set is replaced and
            // each call yields a distinct row.
            this.APPADId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // LoginUserInfo.Get supplies the user id and real name recorded as creator, so this
            // needs a logged-in context.
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // New ads start enabled, not deleted and with sort code 99, overwriting any values the
            // caller put in these marks.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        /// 编辑调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from the argument rather than the posted body, so the Update that
            // follows addresses the row named by keyValue even if the entity's APPADId was empty
            // or different.
            this.APPADId = keyValue;
            this.ModifyDate = DateTime.Now;
            // Only the modify fields are stamped here; the create fields keep whatever the entity
            // carries into the update.
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
