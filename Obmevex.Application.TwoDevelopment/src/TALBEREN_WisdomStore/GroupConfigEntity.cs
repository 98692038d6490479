/*
 * Maps one row of Store_GroupConfig, a ParamKey and ParamValue pair stored under a GroupId. Create
 * stamps a GUID key and CreateDate, and Modify sets only the key because the class has no
 * ModifyDate.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_GroupConfig 的一行
    /// </summary>
    [Table("Store_GroupConfig")]
    public class GroupConfigEntity
    {
        public string ConfigId { get; set; }
        public string GroupId { get; set; }
        public string ParamKey { get; set; }
        public string ParamValue { get; set; }
        public int? EnabledMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.ConfigId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            // Nothing here checks for a duplicate ParamKey within the same GroupId.
            this.ConfigId = keyValue;
        }
    }
}
