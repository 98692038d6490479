/*
 * Maps one row of Store_CommonAPPVersionLink, which ties an app version to a store customer and
 * counts its downloads. Create and Modify stamp the key, audit fields and default flags just
 * before the service inserts or updates the row. Both read the logged-in user, so they must run
 * where a user is signed in. StoreCustomerCode and StoreCustomerName are NotMapped and are filled
 * only by the paged query's join with Client_CustomerMain.
 */
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_CommonAPPVersionLink")]
    public class CommonAPPVersionLinkEntity
    {
        #region 属性 
        /// <summary>
        /// APPVersionLinkId
        /// </summary>
        /// <returns></returns>
        [Column("APPVERSIONLINKID")]
        public string APPVersionLinkId { get; set; }
        /// <summary>
        /// APPVersionId
        /// </summary>
        /// <returns></returns>
        [Column("APPVERSIONID")]
        public string APPVersionId { get; set; }
        /// <summary>
        /// 消费店主表Id
        /// </summary>
        /// <returns></returns>
        [Column("STORECUSTOMERID")]
        public string StoreCustomerId { get; set; }
        /// <summary>
        /// 安装下载次数
        /// </summary>
        /// <returns></returns>
        [Column("DOWNLOADNUMS")]
        public int? DownloadNums { get; set; }
        /// <summary>
        /// 启用标记
        /// </summary>
        /// <returns></returns>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// Create sets this to 0, but GetList and GetPageList do not filter on it, and DeleteEntity
        /// removes the row instead of setting it.
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        /// <returns></returns>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        /// <returns></returns>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建人Id
        /// </summary>
        /// <returns></returns>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        /// <returns></returns>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改人Id
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        /// <summary>
        /// 机主编码-查询列表用
        /// </summary>
        [NotMapped]
        public string StoreCustomerCode { get; set; }
        /// <summary>
        /// 机主名称-查询列表用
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
            // The key is always a new GUID string, so any id the caller had put on the entity is
            // replaced.
            this.APPVersionLinkId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // LoginUserInfo.Get must return a user here; its userId and realName become the
            // creator fields.
            UserInfo user = LoginUserInfo.Get();
            this.CreateUserId = user.userId;
            this.CreateUserName = user.realName;
            // A new link starts enabled (1), not deleted (0), with sort code 99.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from the caller's keyValue, so the update targets that row whatever
            // APPVersionLinkId held before; the create fields are not touched.
            this.APPVersionLinkId = keyValue;
            this.ModifyDate = DateTime.Now;
            UserInfo user =  LoginUserInfo.Get();
            this.ModifyUserId = user.userId;
            this.ModifyUserName = user.realName;
        }
        #endregion 
    }
}
