/*
 * Maps the new-product entity to the Activity_NewProduct table for Entity Framework, with
 * NewProductId as its primary key.
 */
using ObmeVex.Application.Entity.ActivityManage;
using System.Data.Entity.ModelConfiguration;

namespace ObmeVex.Application.Mapping.ActivityManage
{
    /// <summary>
    /// The remaining property mappings come from Entity Framework's conventions.
    /// </summary>
    public class ActivityNewProductMap : EntityTypeConfiguration<ActivityNewProductEntity>
    {
        #region 构造函数
        /// <summary>
        /// 构造函数 
        /// </summary>
        public ActivityNewProductMap()
        {
            //表
            ToTable("Activity_NewProduct");
            //主键
            HasKey(t => t.NewProductId);
        }
        #endregion
    }
}
