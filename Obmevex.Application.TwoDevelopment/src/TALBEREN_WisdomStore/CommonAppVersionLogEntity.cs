/*
 * Maps one row of Common_AppVersionLog onto properties through the Table and Column attributes. It
 * supplies two hooks that CommonAppVersionLogService calls just before writing. Create stamps the
 * creation time and the current user's id before an insert, and Modify sets the key before an
 * update. The entity has no modify-date or modify-user columns, so an update changes no audit
 * fields.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
        /// <summary>
        /// The upper-case Column names refer to the same columns that the service's SELECT list
        /// names in property casing.
        /// </summary>
        [Table("Common_AppVersionLog")]
        public class CommonAppVersionLogEntity
        {
                #region 实体成员

                /// <summary>
                /// 应用版本日志ID
                /// </summary>
                [Column("APPVERSIONLOGID")]
                public string AppVersionLogId { get; set; }
                /// <summary>
                /// 应用类型:1、企业应用，2、自定义应用
                /// </summary>
                [Column("CATEGORYID")]
                public int? CategoryId { get; set; }

                /// <summary>
                /// 主版本标记:0、历史 1、最新
                /// </summary>
                [Column("MAINMARK")]
                public int? MainMark { get; set; }
                /// <summary>
                /// 主应用版本ID
                /// </summary>
                [Column("APPVERSIONID")]
                public string AppVersionId { get; set; }

                /// <summary>
                /// 扩展应用版本ID，用逗号分割
                /// </summary>
                [Column("EXPANDAPPVERSIONIDS")]
                public string ExpandAppVersionIds { get; set; }
                /// <summary>
                /// 主应用版本编码
                /// </summary>
                [Column("APPVERSIONCODE")]
                public string AppVersionCode { get; set; }
                /// <summary>
                /// UniApp平台版本ID
                /// </summary>
                [Column("UNIVERSIONID")]
                public int? UniVersionId { get; set; }
                /// <summary>
                /// UniApp平台版本编码
                /// </summary>
                [Column("UNIVERSIONCODE")]
                public string UniVersionCode { get; set; }
                /// <summary>
                /// 更新日志
                /// </summary>
                [Column("UNIUPDATEMSG")]
                public string UniUpdateMsg { get; set; }
                /// <summary>
                /// 测试标记:0正在研发、1：已测试通过
                /// </summary>
                [Column("UNITESTMARK")]
                public int? UniTestMark { get; set; }
                /// <summary>
                /// UniApp文件地址
                /// </summary>
                [Column("UNIFILEURL")]
                public string UniFileUrl { get; set; }
                /// <summary>
                /// 创建日期
                /// </summary>
                [Column("CREATEDATE")]
                public DateTime? CreateDate { get; set; }
                /// <summary>
                /// 创建人员
                /// </summary>
                [Column("CREATEUSERID")]
                public string CreateUserId { get; set; }
                /// <summary>
                /// 创建人员
                /// </summary>
                [Column("CREATEUSERNMAE")]
                public string CreateUserNmae { get; set; }


                #endregion

                #region 扩展操作

                /// <summary>
                /// 新建调用
                /// </summary>
                public void Create()
                {
                        // Uses local server time. Create does not assign AppVersionLogId, so an
                        // insert uses whatever key the entity already holds.
                        this.CreateDate = DateTime.Now;
                        // The user comes from LoginUserInfo, so Create needs a logged-in context
                        // at the moment it runs.
                        Obmevex.Util.UserInfo userInfo = Obmevex.Util.LoginUserInfo.Get();
                        // Only the user id is copied; CreateUserNmae keeps the value the caller
                        // set.
                        this.CreateUserId = userInfo.userId;
                }
                /// <summary>
                /// 编辑调用
                /// </summary>
                /// <param name="keyValue">传入主键</param>
                public void Modify(string keyValue)
                {
                        // Only the key is written, because there is no modification timestamp on
                        // this entity to refresh.
                        this.AppVersionLogId = keyValue;
                }
                #endregion
        }
}
