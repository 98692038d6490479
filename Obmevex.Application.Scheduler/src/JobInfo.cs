namespace Obmevex.Application.Scheduler
{
    /// <summary>
    /// 任务id、任务名称、任务分组
    /// </summary>
    public class JobInfo
    {
        /// <summary>
        /// 任务id
        /// </summary>
        public long JobId { get; set; }
        /// <summary>
        /// 任务名称
        /// </summary>
        public string JobName { get; set; }
        /// <summary>
        /// 任务分组
        /// </summary>
        public string JobGroup { get; set; }
        /// <summary>
        /// 时间表达式
        /// </summary>
        public string CromExpress { get; set; }
        /// <summary>
        /// 任务类名
        /// </summary>
        public string TaskClass { get; set; }
    }
}
