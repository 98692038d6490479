using Quartz;
using System;
using System.Reflection;
using System.Text;
using Obmevex.Loger;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using SqlSugar;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Threading.Tasks;

namespace Obmevex.Application.Scheduler
{
    /// <summary>
    /// 实现Job
    /// 以下属性可以从JobExecutionContext.JobDetail访问：
    /// Durability 如果没有为作业设置进一步的触发器，那么作业是否应该被持久化非易失性存储
    /// group the Job belongs to Job所属的组
    /// Name of the Job Job的名称
    /// Job Class name
    /// JobDataMap 由给定的 JobDetail 为 Job 保留的JobDataMap
    /// Job中的Key
    /// </summary>
    public class DumbJob : IJob
    {
        /// <summary>
        /// 定时任务日志
        /// </summary>
        private Log log = LogFactory.GetLogger("DumbJob");

        /// <summary>
        /// Quartz 调用入口
        /// </summary>
        Task IJob.Execute(IJobExecutionContext context)
        {
            Execute(context);
            return Task.CompletedTask;
        }

        /// <summary>
        /// 执行任务
        /// </summary>
        /// <param name="context"></param>
        public void Execute(IJobExecutionContext context)
        {
            try
            {
                JobKey key = context.JobDetail.Key;

                JobDataMap dataMap = context.JobDetail.JobDataMap;
                // The full type name is read from the "taskClass" entry of the JobDataMap.
                string taskClass = dataMap.GetString("taskClass");

                // The type is looked up only in the Obmevex.Application.TwoDevelopment assembly.
                // An unknown name gives null, and the failure is caught below.
                Type taskType = Assembly.Load("Obmevex.Application.TwoDevelopment").GetType(taskClass);//加载类型

                MethodInfo method = taskType.GetMethod("Execute");//加载方法

                // The task class needs a public parameterless constructor.
                object oClass = Activator.CreateInstance(taskType); //创建实例

                // The task's Execute method must take no parameters.
                object[] args = new object[] { };

                this.log.Info("开始执行任务【" + key + "】！" + Environment.NewLine);

                method.Invoke(oClass, args);//执行方法
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so Quartz does not see the failure.
                log.Error(ex);
            }
        }
    }
}
