/*
 * Maps NWFSchemeCategoryEntity onto the lr_nwf_flowclassify table in Entity Framework's code-first
 * model configuration.
 */
using System.Data.Entity.ModelConfiguration;
using Obmevex.Application.WorkFlow;

namespace Obmevex.Application.Mapping
{
    public class NWFSchemeCategoryEntityMap : EntityTypeConfiguration<NWFSchemeCategoryEntity>
    {
        public NWFSchemeCategoryEntityMap()
        {
            // 表
            this.ToTable("lr_nwf_flowclassify");
            // The key is set explicitly to FlowClassifyID, which identifies each category row.
            this.HasKey(t => t.FlowClassifyID);
        }
    }
}
