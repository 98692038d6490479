namespace ObmeVex.Application.Entity.ActivityManage
{
    /// <summary>
    /// 活动码（表 Activity_Code；EF 映射只用其主键）
    /// </summary>
    public class ActivityCodeEntity
    {
        /// <summary>主键</summary>
        public string CodeId { get; set; }
    }
}
