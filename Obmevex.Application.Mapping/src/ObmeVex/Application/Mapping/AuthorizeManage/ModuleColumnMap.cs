/*
 * Maps the module column entity to the Base_ModuleColumn table for Entity Framework, keyed on
 * ModuleColumnId.
 */
using ObmeVex.Application.Entity.AuthorizeManage;
using System.Data.Entity.ModelConfiguration;

namespace ObmeVex.Application.Mapping.AuthorizeManage
{
    /// <summary>
    /// Properties not configured here map by convention to columns of the same name.
    /// </summary>
    public class ModuleColumnMap : EntityTypeConfiguration<ModuleColumnEntity>
    {
        #region 构造函数
        /// <summary>
        /// 构造函数 
        /// </summary>
        public ModuleColumnMap()
        {
            //表
            ToTable("Base_ModuleColumn");
            //主键
            HasKey(t => t.ModuleColumnId);
        }
        #endregion
    }
}
