/*
 * Maps one row of Store_CustomerRoleDetail, which assigns a CustomerRoleId to a StoreCustomerId
 * with status, examine and audit fields. Create stamps a GUID key and CreateDate before an insert.
 * Modify sets the key and ModifyDate before an update.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_CustomerRoleDetail 的一行
    /// </summary>
    [Table("Store_CustomerRoleDetail")]
    public class CustomerRoleDetailEntity
    {
        public string CustomerRoleDetailId { get; set; }
        public string StoreCustomerId { get; set; }
        public string CustomerRoleId { get; set; }
        /// <summary>
        /// StatusMark and ExamineStatus are separate nullable ints. A new object starts with both
        /// null, not 0.
        /// </summary>
        public int? StatusMark { get; set; }
        public int? ExamineStatus { get; set; }
        public string ExamineMsg { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        /// <summary>
        /// Neither helper touches ExamineDate, ExamineUserId or ExamineUserName, so the examine
        /// fields change only when the caller sets them.
        /// </summary>
        public DateTime? ExamineDate { get; set; }
        public string ExamineUserId { get; set; }
        public string ExamineUserName { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.CustomerRoleDetailId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            // StatusMark, ExamineStatus and ExamineMsg keep their current values, so a Modify call
            // on its own changes no status.
            this.CustomerRoleDetailId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
