/*
 * Maps one WX_IcpVerifyTask row, and callers run Create before an insert and Modify before an
 * update. Create sets VerifyTaskId to a new GUID string and CreateDate to local time. Modify sets
 * the key from keyValue and sets ModifyDate, leaving CreateDate untouched.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 表 WX_IcpVerifyTask 的一行
    /// </summary>
    [Table("WX_IcpVerifyTask")]
    public class IcpVerifyTaskEntity
    {
        public string VerifyTaskId { get; set; }
        public string APPMainId { get; set; }
        public string TaskId { get; set; }
        /// <summary>
        /// IsFinish is a string, not a bool or an int mark.
        /// </summary>
        public string IsFinish { get; set; }
        public int? FaceStatus { get; set; }
        public string ErrMsg { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.VerifyTaskId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            this.VerifyTaskId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
