namespace Obmevex.Util
{
    /// <summary>
    /// 活动状态
    /// </summary>
    public enum EnumActiveStatus
    {
        /// <summary>
        /// 初始化
        /// </summary>
        Init = 1,

        /// <summary>
        /// 报名中
        /// </summary>
        Preparing = 2,

        /// <summary>
        /// 待开始
        /// </summary>
        Published = 3,

        /// <summary>
        /// 进行中
        /// </summary>
        Online = 4,

        /// <summary>
        /// 已结束
        /// </summary>
        End = 5,

        /// <summary>
        /// 已停止
        /// </summary>
        Stop = 6
    }
}
