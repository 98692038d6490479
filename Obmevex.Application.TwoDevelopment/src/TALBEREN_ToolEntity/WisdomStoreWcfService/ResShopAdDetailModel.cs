namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreShopAdDetailService 查询结果的一行（查询的列即 ShopAdDetailEntity 的列）
    /// </summary>
    public class ResShopAdDetailModel : Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.ShopAdDetailEntity
    {
    }
}
