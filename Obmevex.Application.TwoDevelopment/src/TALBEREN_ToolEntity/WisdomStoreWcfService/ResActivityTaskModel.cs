namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreActivityTaskService 查询结果的一行（查询的列即 ActivityTaskEntity 的列）
    /// </summary>
    public class ResActivityTaskModel : Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity.ActivityTaskEntity
    {
    }
}
