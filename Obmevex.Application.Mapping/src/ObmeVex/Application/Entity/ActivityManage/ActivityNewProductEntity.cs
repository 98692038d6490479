namespace ObmeVex.Application.Entity.ActivityManage
{
    /// <summary>
    /// 活动新品（表 Activity_NewProduct；EF 映射只用其主键）
    /// </summary>
    public class ActivityNewProductEntity
    {
        /// <summary>主键</summary>
        public string NewProductId { get; set; }
    }
}
