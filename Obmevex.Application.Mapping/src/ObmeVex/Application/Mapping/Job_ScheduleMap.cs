/*
 * Maps Job_ScheduleEntity onto the Job_Schedule table in Entity Framework's code-first model
 * configuration.
 */
using System.Data.Entity.ModelConfiguration;
using Obmevex.Application.Scheduler;


namespace Obmevex.Application.Mapping
{
    public class Job_ScheduleMap : EntityTypeConfiguration<Job_ScheduleEntity>
    {
        public Job_ScheduleMap()
        {
            // 表
            this.ToTable("Job_Schedule");
            // Entity Framework identifies each Job_Schedule row by the id property as primary key.
            this.HasKey(t => t.id);
        }
    }

}
