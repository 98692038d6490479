/*
 * Maps one row of Store_CommonSubTag, a sub tag filed under a TagId. Create stamps a new key and
 * CreateDate before an insert, and Modify sets the key and ModifyDate before an update.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_CommonSubTag 的一行
    /// </summary>
    [Table("Store_CommonSubTag")]
    public class CommonSubTagEntity
    {
        public string SubTagId { get; set; }
        public string TagId { get; set; }
        public string SubTagName { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// NotMapped keeps this property out of the table mapping, so saving the entity never
        /// writes it. It holds a value only when a caller or a query sets it.
        /// </summary>
        [NotMapped]
        public string ParentTagName { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            // Each call makes a new GUID string, so calling Create twice on one object replaces
            // its key.
            this.SubTagId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            this.SubTagId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
