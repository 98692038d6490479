using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 日 期：2019-12-17 11:28
    /// 描 述：实体类:APPMain
    /// </summary>
    public class APPMainEntity
    {
        #region 实体成员
        /// <summary>
        /// Primary key, assigned as a GUID string by Create() and taken from keyValue by Modify().
        /// </summary>
        [Column("APPMAINID")]
        public string APPMainId { get; set; }
        /// <summary>
        /// 客户代码
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        [Column("CUSTOMERNAME")]
        public string CustomerName { get; set; }
        /// <summary>
        /// 公众号类别
        /// </summary>
        [Column("CATEGORYID")]
        public int? CategoryId { get; set; }
        /// <summary>
        /// AppId
        /// </summary>
        [Column("APPID")]
        public string AppId { get; set; }
        /// <summary>
        /// AppSecret加密方式
        /// </summary>
        [Column("APPSECRETTYPE")]
        public int? AppSecretType { get; set; }
        /// <summary>
        /// AppSecret密文
        /// </summary>
        [Column("APPSECRET")]
        public string AppSecret { get; set; }
        /// <summary>
        /// 密钥
        /// </summary>
        [Column("KEYID")]
        public string KeyId { get; set; }
        /// <summary>
        /// 公号昵称
        /// </summary>
        [Column("NICKNAME")]
        public string NickName { get; set; }
        /// <summary>
        /// 公号名称
        /// </summary>
        [Column("USERNAME")]
        public string UserName { get; set; }
        /// <summary>
        /// 公号头像
        /// </summary>
        [Column("HEADIMG")]
        public string Headimg { get; set; }
        /// <summary>
        /// 二维码
        /// </summary>
        [Column("QRCODEURL")]
        public string Qrcodeurl { get; set; }
        /// <summary>
        /// 公号负责人
        /// </summary>
        [Column("PRINCIPALNAME")]
        public string Principalname { get; set; }
        /// <summary>
        /// 刷新token
        /// </summary>
        [Column("REFRESHTOKEN")]
        public string Refreshtoken { get; set; }
        /// <summary>
        /// 权限
        /// </summary>
        [Column("FUNCINFO")]
        public string Funcinfo { get; set; }
        /// <summary>
        /// 认证状态
        /// </summary>
        [Column("VERIFYINFO")]
        public string Verifyinfo { get; set; }
        /// <summary>
        /// 预留A
        /// </summary>
        [Column("PARAMETERA")]
        public string ParameterA { get; set; }
        /// <summary>
        /// 预留B
        /// </summary>
        [Column("PARAMETERB")]
        public string ParameterB { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Column("TAGS")]
        public string Tags { get; set; }
        /// <summary>
        /// 有效
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 是否初始化
        /// </summary>
        [Column("INITMARK")]
        public int? InitMark { get; set; }
        /// <summary>
        /// 初始化时间
        /// </summary>
        [Column("INITDATE")]
        public DateTime? InitDate { get; set; }
        /// <summary>
        /// 是否初始化
        /// </summary>
        [Column("INITAMARK")]
        public int? InitAMark { get; set; }
        /// <summary>
        /// 初始化时间
        /// </summary>
        [Column("INITADATE")]
        public DateTime? InitADate { get; set; }
        /// <summary>
        /// 是否初始化
        /// </summary>
        [Column("INITBMARK")]
        public int? InitBMark { get; set; }
        /// <summary>
        /// 初始化时间
        /// </summary>
        [Column("INITBDATE")]
        public DateTime? InitBDate { get; set; }
        /// <summary>
        /// 是否初始化
        /// </summary>
        [Column("INITCMARK")]
        public int? InitCMark { get; set; }
        /// <summary>
        /// 初始化时间
        /// </summary>
        [Column("INITCDATE")]
        public DateTime? InitCDate { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建人日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建人员Id
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改人员Id
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改人员
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        /// <summary>
        /// AuthStatus
        /// </summary>
        [Column("AuthStatus")]
        public int? AuthStatus { get; set; }
        /// <summary>
        /// AuthDate
        /// </summary>
        [Column("AuthDate")]
        public DateTime? AuthDate { get; set; }

        /// <summary>
        /// NowUserVersion
        /// </summary>
        [NotMapped]
        public string NowUserVersion { get; set; }
        /// <summary>
        /// CheckUserVersion
        /// </summary>
        [NotMapped]
        public string CheckUserVersion { get; set; }
        /// <summary>
        /// TemplateCommitStatus
        /// </summary>
        [NotMapped]
        public int? TemplateCommitStatus { get; set; }
        /// <summary>
        /// VersionCheckStatus
        /// </summary>
        [NotMapped]
        public int? VersionCheckStatus { get; set; }
        /// <summary>
        /// TemplatePublishStatus
        /// </summary>
        [NotMapped]
        public int? TemplatePublishStatus { get; set; }
        /// <summary>
        /// VersionCheckResult
        /// </summary>
        [NotMapped]
        public string VersionCheckResult { get; set; }
        /// <summary>
        /// EnCode
        /// </summary>
        [NotMapped]
        public string EnCode { get; set; }

        /// <summary>
        /// The [NotMapped] members here are not stored in the table. They are only filled by code
        /// that loads or builds this entity.
        /// </summary>
        [NotMapped]
        public int BatchMark { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // Any APPMainId supplied by the caller is replaced with a new GUID on insert.
            this.APPMainId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // Create and Modify read the current login, so they must run where LoginUserInfo.Get()
            // has a user to return.
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // New accounts always start enabled (1) with sort code 99, whatever the caller set.
            this.EnabledMark = 1;
            this.SortCode = 99;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // keyValue takes precedence over any id in the posted entity, so the row named by the
            // key is the one updated.
            this.APPMainId = keyValue;
            // Only the Modify fields change here. CreateDate and the create-user fields stay as
            // the caller supplied them.
            this.ModifyDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
