/*
 * Maps the activity code entity to the Activity_Code table for Entity Framework, with CodeId as
 * its primary key.
 */
using ObmeVex.Application.Entity.ActivityManage;
using System.Data.Entity.ModelConfiguration;

namespace ObmeVex.Application.Mapping.ActivityManage
{
    /// <summary>
    /// Any property not configured here is mapped by Entity Framework's naming conventions.
    /// </summary>
    public class ActivityCodeMap : EntityTypeConfiguration<ActivityCodeEntity>
    {
        #region 构造函数
        /// <summary>
        /// 构造函数 
        /// </summary>
        public ActivityCodeMap()
        {
            //表
            ToTable("Activity_Code");
            //主键
            HasKey(t => t.CodeId);
        }
        #endregion
    }
}
