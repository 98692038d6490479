namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreActivityPrizeService 查询结果的一行（查询的列即 ActivityPrizeEntity 的列）
    /// </summary>
    public class ResActivityPrizeModel : Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity.ActivityPrizeEntity
    {
    }
}
