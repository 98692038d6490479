/*
 * Maps rows of Store_WxPayinfo, which hold merchant payment settings with status, enable, delete
 * and display-order columns plus creator and modifier stamps. Create and Modify fill the key and
 * audit fields before an insert or an update. Both read the current login through
 * LoginUserInfo.Get(), so they must be called where a login context exists.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 创建日期：2020-06-12 14:53
    /// 描  述：BCS-微信商户
    /// </summary>
    [Table("Store_WxPayinfo")]
    public class WxPayinfoEntity
    {
        #region 实体成员

        /// <summary>
        /// 微信商户支付信息表id
        /// </summary>
        [Column("PAYINFOID")]
        public string PayinfoId { get; set; }

        /// <summary>
        /// 微信商户支付mchid
        /// </summary>
        [Column("MCHID")]
        public string MchId { get; set; }

        /// <summary>
        /// 服务商全局唯一id
        /// </summary>
        [Column("APPMAINID")]
        public string APPMainId { get; set; }

        /// <summary>
        /// pass key
        /// </summary>
        [Column("PASSKEY")]
        public string PassKey { get; set; }

        /// <summary>
        /// 商户平台secret/API秘钥（V3）
        /// </summary>
        [Column("SECRETKEY")]
        public string SecretKey { get; set; }

        /// <summary>
        /// 商户平台V3秘钥（商家支付时加密）
        /// </summary>
        [Column("APIV3KEY")]
        public string APIV3Key { get; set; }

        /// <summary>
        /// 商户平台V3序列号
        /// </summary>
        [Column("SERIALNO")]
        public string SerialNo { get; set; }

        /// <summary>
        /// 开通状态：0为商户号不可用，1为商户号可用
        /// </summary>
        [Column("OPENSTATUS")]
        public int? OpenStatus { get; set; }

        /// <summary>
        /// 删除标志：1为删除，0为存在
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }

        /// <summary>
        /// 启用标志：1为使用，0为停用
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }

        /// <summary>
        /// 显示顺序
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }

        /// <summary>
        /// 创建人姓名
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
        /// 最后修改用户姓名
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
        /// Sets a new GUID key, a local CreateDate and the creator's id and real name. Per the
        /// column comments, it marks the row in use (EnabledMark 1) and present (DeleteMark 0), and
        /// gives SortCode the default 99. Values the caller set in these fields are overwritten.
        /// </summary>
        public void Create()
        {
            this.PayinfoId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        /// Stamps the key, the local modify time and the modifying user's id and real name.
        /// Creation fields and the status flags are left as the caller set them.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.PayinfoId = keyValue;
            this.ModifyDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
