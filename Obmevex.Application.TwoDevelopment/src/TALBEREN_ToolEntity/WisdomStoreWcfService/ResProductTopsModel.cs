namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreProductTopsService 查询结果的一行（查询的列即 ProductTopsEntity 的列）
    /// </summary>
    public class ResProductTopsModel : Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.ProductTopsEntity
    {
    }
}
