/*
 * Maps one row of Store_ConsumerTagMain through the Table and Column attributes. Create prepares a
 * new row and Modify an edited one. Neither saves anything, so the caller writes the entity after
 * calling the matching method.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 客户标签
    /// </summary>
    [Table("Store_ConsumerTagMain")]
    public class ConsumerTagMainEntity
    {
        #region 实体成员
        /// <summary>
        /// 主键
        /// </summary>
        [Column("CONSUMERTAGMAINID")]
        public string ConsumerTagMainId { get; set; }
        /// <summary>
        /// 客户ID
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 所属标签分类
        /// </summary>
        [Column("TAGMAINNAME")]
        public string TagMainName { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 删除标记
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 系统预制标记
        /// </summary>
        [Column("SYSTEMMARK")]
        public int? SystemMark { get; set; }
        /// <summary>
        /// 客户是否可见
        /// </summary>
        [Column("SHOWMARK")]
        public int? ShowMark { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 录入用户ID
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 录入用户
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // A new GUID string replaces any key already set, and CreateDate takes the local
            // server time.
            this.ConsumerTagMainId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // New rows start enabled and not deleted, overriding whatever the caller put in these
            // two marks; SystemMark and ShowMark are left as given.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // keyValue becomes the key so that an update targets that row. Only ModifyDate is
            // stamped, as the entity has no modify-user columns.
            this.ConsumerTagMainId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
