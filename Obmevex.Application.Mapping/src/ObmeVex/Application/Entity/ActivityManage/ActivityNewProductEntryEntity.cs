namespace ObmeVex.Application.Entity.ActivityManage
{
    /// <summary>
    /// 活动新品明细（表 Activity_NewProductEntry；EF 映射只用其主键）
    /// </summary>
    public class ActivityNewProductEntryEntity
    {
        /// <summary>主键</summary>
        public string NewProductEntryId { get; set; }
    }
}
