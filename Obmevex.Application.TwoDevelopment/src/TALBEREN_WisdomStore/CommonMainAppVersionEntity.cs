/*
 * Maps one row of Common_MainAppVersion onto properties through the Table and Column attributes.
 * It supplies the two hooks that CommonMainAppVersionService calls just before writing. Create
 * assigns a new GUID key and the creation time before an insert. Modify copies the caller's key
 * and sets the modification time before an update. Neither hook sets the user id or user name
 * columns, so those keep whatever the caller assigned.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
        /// <summary>
        /// These Column names are the same columns that the service's SELECT list names in property
        /// casing.
        /// </summary>
        [Table("Common_MainAppVersion")]
        public class CommonMainAppVersionEntity
        {
                #region 实体成员

                /// <summary>
                /// 主应用版本ID
                /// </summary>
                [Column("APPVERSIONID")]
                public string AppVersionId { get; set; }
                /// <summary>
                /// 主应用版本编码
                /// </summary>
                [Column("APPVERSIONCODE")]
                public string AppVersionCode { get; set; }
                /// <summary>
                /// UniApp平台版本ID
                /// </summary>
                [Column("VERSIONID")]
                public int? VersionId { get; set; }
                /// <summary>
                /// UniApp平台版本编码
                /// </summary>
                [Column("VERSIONCODE")]
                public string VersionCode { get; set; }
                /// <summary>
                /// 应用ID
                /// </summary>
                [Column("AppId")]
                public string AppId { get; set; }
                /// <summary>
                /// 版本名称
                /// </summary>
                [Column("VersionName")]
                public string VersionName { get; set; }
                /// <summary>
                /// 更新日志
                /// </summary>
                [Column("UPDATEMSG")]
                public string UpdateMsg { get; set; }
                /// <summary>
                /// 测试标记:0正在研发、1：已测试通过
                /// </summary>
                [Column("TESTMARK")]
                public int? TestMark { get; set; }
                /// <summary>
                /// Apk附件地址
                /// </summary>
                [Column("APKURL")]
                public string ApkUrl { get; set; }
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
                /// <summary>
                /// 修改日期
                /// </summary>
                [Column("MODIFYDATE")]
                public DateTime? ModifyDate { get; set; }
                /// <summary>
                /// 修改人员
                /// </summary>
                [Column("MODIFYUSERID")]
                public string ModifyUserId { get; set; }
                /// <summary>
                /// 修改人员
                /// </summary>
                [Column("MODIFYUSERNAME")]
                public string ModifyUserName { get; set; }

                #endregion

                #region 扩展操作

                /// <summary>
                /// 新建调用
                /// </summary>
                public void Create()
                {
                        // Replaces any key already on the entity with a new 36-character
                        // hyphenated GUID string.
                        this.AppVersionId = Guid.NewGuid().ToString();
                        // Uses local server time from DateTime.Now, not UTC.
                        this.CreateDate = DateTime.Now;
                }
                /// <summary>
                /// 编辑调用
                /// </summary>
                /// <param name="keyValue">传入主键</param>
                public void Modify(string keyValue)
                {
                        // The key passed to SaveEntity decides which row the update targets,
                        // whatever AppVersionId the entity arrived with.
                        this.AppVersionId = keyValue;
                        // CreateDate is not touched here; only the modify time is refreshed.
                        this.ModifyDate = DateTime.Now;
                }
                #endregion
        }
}
