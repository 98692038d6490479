using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Obmevex.Application.Scheduler;
using Quartz;
using Quartz.Impl.Matchers;
using Xunit;

namespace ProgramB.Tests
{
    /// <summary>
    /// The scheduler (003) over obmevex_web's Job_Schedule: BaseScheduler.Start() schedules the running rows
    /// as DumbJobs carrying their task class, each on its cron; other rows are left out.
    /// </summary>
    public class SchedulerTests
    {
        private class Seen : IJobListener
        {
            public readonly ConcurrentQueue<string> TaskClasses = new ConcurrentQueue<string>();
            public string Name => "seen";
            public Task JobToBeExecuted(IJobExecutionContext context, CancellationToken token = default) => Task.CompletedTask;
            public Task JobExecutionVetoed(IJobExecutionContext context, CancellationToken token = default) => Task.CompletedTask;
            public Task JobWasExecuted(IJobExecutionContext context, JobExecutionException e, CancellationToken token = default)
            {
                TaskClasses.Enqueue(context.JobDetail.JobDataMap.GetString("taskClass"));
                return Task.CompletedTask;
            }
        }

        [Fact]
        public void A_running_row_runs_its_task_class_on_its_cron_and_a_stopped_row_does_not()
        {
            var bll = new Job_ScheduleBLL();
            string group = "test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            const string task = "Obmevex.Application.Web.Common.ProjectBakupJob";
            var running = new Job_ScheduleEntity { JobName = "every-second", JobGroup = group, RunStatus = "running", CromExpress = "0/1 * * * * ?", TaskClass = task };
            var stopped = new Job_ScheduleEntity { JobName = "stopped", JobGroup = group, RunStatus = "stop", CromExpress = "0/1 * * * * ?", TaskClass = task };
            bll.SaveEntity("", running);
            bll.SaveEntity("", stopped);
            var seen = new Seen();
            try
            {
                BaseScheduler.GetScheduler();
                BaseScheduler.scheduler.ListenerManager.AddJobListener(seen, GroupMatcher<JobKey>.GroupEquals(group));
                BaseScheduler.Start();

                Assert.Equal(task, BaseScheduler.scheduler.GetJobDetail(new JobKey("every-second", group)).Result.JobDataMap.GetString("taskClass"));
                Assert.Equal("0/1 * * * * ?", ((ICronTrigger)BaseScheduler.scheduler.GetTrigger(new TriggerKey("every-second", group)).Result).CronExpressionString);
                Assert.Null(BaseScheduler.scheduler.GetJobDetail(new JobKey("stopped", group)).Result);
                for (int i = 0; i < 50 && seen.TaskClasses.Count < 2; i++) Thread.Sleep(100);
                Assert.True(seen.TaskClasses.Count >= 2, "the job ran " + seen.TaskClasses.Count + " times in 5 s");
                Assert.All(seen.TaskClasses, t => Assert.Equal(task, t));
            }
            finally
            {
                BaseScheduler.End();
                bll.DeleteEntity(running.id);
                bll.DeleteEntity(stopped.id);
            }
        }
    }
}
