/*
 * Maps one row of Store_ModuleConfig, with its key and a ParentId. Create and Modify set nothing
 * but the key, because the class has no date fields to stamp.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_ModuleConfig 的一行
    /// </summary>
    [Table("Store_ModuleConfig")]
    public class ModuleConfigEntity
    {
        public string ModuleConfigId { get; set; }
        public string ParentId { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.ModuleConfigId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            this.ModuleConfigId = keyValue;
        }
    }
}
