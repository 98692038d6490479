/*
 * Maps one row of Common_AppUniVersion onto properties through the Table and Column attributes. It
 * also provides the two hooks that CommonAppUniVersionService calls just before writing. Create
 * gives the entity a new key and creation time before an insert. Modify copies the caller's key
 * and sets the modification time before an update. Neither hook sets the user id or user name
 * columns, so those keep whatever the caller assigned.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
        /// <summary>
        /// The Column attributes spell the column names in upper case, while the service's SELECT
        /// list uses property casing. Both refer to the same columns, which lets rows read back
        /// fill these properties.
        /// </summary>
        [Table("Common_AppUniVersion")]
        public class CommonAppUniVersionEntity
        {


                #region 实体成员

                /// <summary>
                /// 应用打包版本ID
                /// </summary>
                [Column("APPUNIVERSIONID")]
                public string AppUniVersionId { get; set; }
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
                /// 版本名称
                /// </summary>
                [Column("VersionName")]
                public string VersionName { get; set; }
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
                        // Any key already on the entity is overwritten by a new GUID string, for
                        // example in the 36-character hyphenated form
                        // "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx".
                        this.AppUniVersionId = Guid.NewGuid().ToString();
                        // Uses local server time from DateTime.Now, not UTC.
                        this.CreateDate = DateTime.Now;
                }
                /// <summary>
                /// 编辑调用
                /// </summary>
                /// <param name="keyValue">传入主键</param>
                public void Modify(string keyValue)
                {
                        // Writes the key passed to SaveEntity into the entity, so the update
                        // targets that row whatever AppUniVersionId the entity arrived with.
                        this.AppUniVersionId = keyValue;
                        // CreateDate is left as the entity carries it; only the modify time is
                        // refreshed.
                        this.ModifyDate = DateTime.Now;
                }
                #endregion
        }
}
