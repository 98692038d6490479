/*
 * Maps the authorize data entity to the Base_AuthorizeData table for Entity Framework, using
 * AuthorizeDataId as the primary key.
 */
using ObmeVex.Application.Entity.AuthorizeManage;
using System.Data.Entity.ModelConfiguration;

namespace ObmeVex.Application.Mapping.AuthorizeManage
{
    /// <summary>
    /// Other columns are mapped by convention and take their property names.
    /// </summary>
    public class AuthorizeDataMap : EntityTypeConfiguration<AuthorizeDataEntity>
    {
        #region 构造函数
        /// <summary>
        /// 构造函数 
        /// </summary>
        public AuthorizeDataMap()
        {
            //表
            ToTable("Base_AuthorizeData");
            //主键
            HasKey(t => t.AuthorizeDataId);
        }
        #endregion
    }
}
