/*
 * Maps the new-product entry entity to the Activity_NewProductEntry table for Entity Framework,
 * keyed on NewProductEntryId.
 */
using ObmeVex.Application.Entity.ActivityManage;
using System.Data.Entity.ModelConfiguration;

namespace ObmeVex.Application.Mapping.ActivityManage
{
    /// <summary>
    /// Columns that are not configured here are mapped by Entity Framework's naming conventions.
    /// </summary>
    public class ActivityNewProductEntryMap : EntityTypeConfiguration<ActivityNewProductEntryEntity>
    {
        #region 构造函数
        /// <summary>
        /// 构造函数 
        /// </summary>
        public ActivityNewProductEntryMap()
        {
            //表
            ToTable("Activity_NewProductEntry");
            //主键
            HasKey(t => t.NewProductEntryId);
        }
        #endregion
    }
}
