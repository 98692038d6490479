/*
 * Keeps one process-wide Quartz scheduler in a static field, which GetScheduler creates on first
 * use from a default StdSchedulerFactory. Start creates and starts that scheduler, then reads
 * saved job rows through the business layer. It schedules each row whose RunStatus is "running" as
 * a job and cron trigger that take the row's name and group. End reuses or creates the same
 * scheduler and calls Shutdown with the wait-for-jobs flag set.
 */
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Calendar;
using System.Collections.Generic;
using System.Linq;
using Obmevex.Application.Scheduler;
using Obmevex.Util;

namespace Obmevex.Application.Scheduler
{
    /// <summary>
    /// 基础任务调度
    /// </summary>
    public static class BaseScheduler
    {
        /// <summary>
        /// Start and End both use this field; it stays null until GetScheduler first runs.
        /// </summary>
        public static IScheduler scheduler;

        public static void GetScheduler()
        {
            // Only the first call builds a scheduler, and later calls keep that instance.
            if (scheduler == null)
            {
                ISchedulerFactory sf = new StdSchedulerFactory();
                scheduler = sf.GetScheduler().Result;
            }
        }

        public static void Start()
        {
            GetScheduler();
            scheduler.Start();

            #region 开机启动Job
            Job_ScheduleIBLL job_ScheduleIBLL = new Job_ScheduleBLL();
            //获取需要立即执行的条数
            var pagination = new Pagination();
            pagination.page = 0;
            // At most 1000 rows are read, so rows past that count are not scheduled at startup.
            pagination.rows = 1000;
            // The query "{}" sets no Keyword or RunStatus filter, so the status check happens in
            // memory on the next line.
            IEnumerable<Job_ScheduleEntity> datares = job_ScheduleIBLL.GetPageList(pagination, "{}");
            if (datares != null)
            {
                // The match is exact and case-sensitive, unlike the service's LIKE filter on
                // RunStatus.
                List<JobInfo> jobInfos = datares.Where(t => t.RunStatus == "running").Select(t => new JobInfo() { JobName = t.JobName, JobGroup = t.JobGroup, CromExpress = t.CromExpress, TaskClass = t.TaskClass }).ToList();
                // Each running row becomes a DumbJob that runs its TaskClass on its cron expression.
                foreach (JobInfo job in jobInfos)
                {
                    IJobDetail jobDetail = JobBuilder.Create<DumbJob>().WithIdentity(job.JobName, job.JobGroup).UsingJobData("taskClass", job.TaskClass).Build();
                    // An invalid cron expression throws here, and the exception leaves Start, so
                    // later rows are not scheduled.
                    ITrigger trigger = TriggerBuilder.Create().WithIdentity(job.JobName, job.JobGroup).WithCronSchedule(job.CromExpress).Build();
                    // Wait blocks until Quartz stores the job; a repeated name and group pair is
                    // rejected and also ends Start.
                    scheduler.ScheduleJob(jobDetail, trigger).Wait();
                }
            }
            #endregion
        }

        /// <summary>
        /// 停止
        /// </summary>
        public static void End()
        {
            GetScheduler();
            scheduler.Shutdown(true);
        }
    }
}
