/*
 * Maps one WX_ApplyIcpFiling row and offers Create and Modify to stamp the key and a timestamp
 * before an insert or update. The four NotMapped members carry extra values alongside the row but
 * are kept out of the table mapping.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 表 WX_ApplyIcpFiling 的一行
    /// </summary>
    [Table("WX_ApplyIcpFiling")]
    public class ApplyIcpFilingEntity
    {
        public string IcpFilingId { get; set; }
        public string APPMainId { get; set; }
        public int? BeianStatus { get; set; }
        public string ErrMsg { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
        [NotMapped]
        public string CustomerName { get; set; }
        [NotMapped]
        public string AppId { get; set; }
        [NotMapped]
        public string TaskId { get; set; }
        [NotMapped]
        public int? FaceStatus { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            // Each call produces a fresh GUID string, so calling Create twice gives the entity two
            // different keys in turn.
            this.IcpFilingId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            // Modify leaves CreateDate exactly as the caller set it. Both methods use
            // DateTime.Now, which is local server time, not UTC.
            this.IcpFilingId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
