namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreSpecialStyleMainService 查询结果的一行（查询的列即 SpecialStyleMainEntity 的列）
    /// </summary>
    public class ResSpecialStyleMainModel : Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.SpecialStyleMainEntity
    {
    }
}
