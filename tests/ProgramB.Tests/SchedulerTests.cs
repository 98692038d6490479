/*
 * Checks that the scheduler turns running Job_Schedule rows into Quartz jobs and leaves stopped
 * rows out. The test saves a running row and a stopped row under a fresh group, together with one
 * extra project. It then starts the scheduler with a listener limited to that group and reads back
 * the job and trigger. It polls the database until the backup task has written a record for every
 * project. The finally block stops the scheduler and removes the rows, backup records, annex rows
 * and backup folder this run created.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Obmevex.Application.Scheduler;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using Quartz;
using Quartz.Impl.Matchers;
using SqlSugar;
using Xunit;

namespace ProgramB.Tests
{
    /// <summary>
    /// The scheduler (Obmevex.Application.Scheduler) over obmevex_web's Job_Schedule: BaseScheduler.Start() schedules the running rows
    /// as DumbJobs carrying their task class, each on its cron; other rows are left out. The task here is the
    /// program's own ProjectBakupJob (its row is seeded in sql/04_scheduler.sql): when it runs, every project
    /// gets a backup record. Backups go under the test settings' AnnexesFile; the test removes what it made.
    /// </summary>
    public class SchedulerTests
    {
        /// <summary>
        /// Quartz invokes listeners from its worker threads, hence the concurrent queue; only
        /// completed executions are recorded.
        /// </summary>
        private class Seen : IJobListener
        {
            public readonly ConcurrentQueue<string> TaskClasses = new ConcurrentQueue<string>();
            public string Name => "seen";
            public Task JobToBeExecuted(IJobExecutionContext context, CancellationToken token = default) => Task.CompletedTask;
            public Task JobExecutionVetoed(IJobExecutionContext context, CancellationToken token = default) => Task.CompletedTask;
            public Task JobWasExecuted(IJobExecutionContext context, JobExecutionException e, CancellationToken token = default)
            {
                // This reads the task class that Start stored in the job's data map.
                TaskClasses.Enqueue(context.JobDetail.JobDataMap.GetString("taskClass"));
                return Task.CompletedTask;
            }
        }

        [Fact]
        public void A_running_row_runs_its_task_class_on_its_cron_and_a_stopped_row_does_not()
        {
            var bll = new Job_ScheduleBLL();
            var ado = SqlSugarHelper.Db.Ado;
            // The fresh group keeps this run's jobs apart from seeded rows and is the key the
            // listener matches on.
            string group = "test-" + Guid.NewGuid().ToString("N").Substring(0, 8), projectId = Guid.NewGuid().ToString();
            const string task = "Obmevex.Application.Web.Common.ProjectBakupJob";
            DateTime start = DateTime.Now, at = start.AddSeconds(3);
            // The custom format gives seconds, minutes, hours, day, month, "?" for day of week,
            // and the year. At 14:05:09 it begins "9 5 14". Because the year is included, the
            // trigger fires at most once, and the three-second lead gives Start time to schedule
            // before that second passes.
            string once = at.ToString("s m H d M ? yyyy");   // this second only
            var running = new Job_ScheduleEntity { JobName = "once", JobGroup = group, RunStatus = "running", CromExpress = once, TaskClass = task };
            // An every-second cron means this row would produce many executions if it were
            // scheduled, which the single-entry check below would catch.
            var stopped = new Job_ScheduleEntity { JobName = "stopped", JobGroup = group, RunStatus = "stop", CromExpress = "0/1 * * * * ?", TaskClass = task };
            bll.SaveEntity("", running);
            bll.SaveEntity("", stopped);
            // The new index is one past the current maximum, or 1 on an empty table; with indices
            // 1 to 4 the project gets 5.
            ado.ExecuteCommand("INSERT INTO ec_project (ProjectId, ProjectIndex, ProjectName) SELECT @id, COALESCE(MAX(ProjectIndex), 0) + 1, 'scheduler test' FROM ec_project",
                new SugarParameter("@id", projectId));
            var seen = new Seen();
            try
            {
                // The scheduler must exist before the listener is attached, and the listener must
                // be attached before Start so that no execution is missed.
                BaseScheduler.GetScheduler();
                BaseScheduler.scheduler.ListenerManager.AddJobListener(seen, GroupMatcher<JobKey>.GroupEquals(group));
                BaseScheduler.Start();

                // Jobs and triggers are keyed by the row's JobName and JobGroup.
                Assert.Equal(task, BaseScheduler.scheduler.GetJobDetail(new JobKey("once", group)).Result.JobDataMap.GetString("taskClass"));
                Assert.Equal(once, ((ICronTrigger)BaseScheduler.scheduler.GetTrigger(new TriggerKey("once", group)).Result).CronExpressionString);
                Assert.Null(BaseScheduler.scheduler.GetJobDetail(new JobKey("stopped", group)).Result);

                // ProjectBakupJob ran: every project (the test's own among them) has a new backup record.
                int projects = Convert.ToInt32(ado.GetScalar("SELECT COUNT(1) FROM ec_project")), made = 0;
                // The loop polls at most 600 times, 100 ms apart, which is about one minute, and
                // stops as soon as every project has a record. The sleep runs in the iterator,
                // after each check.
                for (int i = 0; i < 600 && made < projects; i++, Thread.Sleep(100))
                    made = Convert.ToInt32(ado.GetScalar("SELECT COUNT(1) FROM ec_project_bakup WHERE CreateUserID = 'System' AND CreateTime >= @start", new SugarParameter("@start", start)));
                // Exactly one execution proves that the running row fired once and the stopped row
                // never fired.
                Assert.Equal(new[] { task }, seen.TaskClasses);
                Assert.Equal(projects, made);
                Assert.Equal(1L, Convert.ToInt64(ado.GetScalar("SELECT COUNT(1) FROM ec_project_bakup WHERE ProjectId = @id", new SugarParameter("@id", projectId))));
            }
            finally
            {
                // The scheduler is stopped before its rows are deleted.
                BaseScheduler.End();
                bll.DeleteEntity(running.id);
                bll.DeleteEntity(stopped.id);
                // Annex rows go first because their subquery reads FolderId from the backup
                // records deleted next.
                ado.ExecuteCommand("DELETE FROM lr_base_annexesfile WHERE F_FolderId IN (SELECT FolderId FROM ec_project_bakup WHERE CreateUserID = 'System' AND CreateTime >= @start)", new SugarParameter("@start", start));
                ado.ExecuteCommand("DELETE FROM ec_project_bakup WHERE CreateUserID = 'System' AND CreateTime >= @start", new SugarParameter("@start", start));
                ado.ExecuteCommand("DELETE FROM ec_project WHERE ProjectId = @id", new SugarParameter("@id", projectId));
                string backups = Path.Combine(Config.GetValue("AnnexesFile"), "Backup");
                if (Directory.Exists(backups)) Directory.Delete(backups, true);
            }
        }
    }
}
