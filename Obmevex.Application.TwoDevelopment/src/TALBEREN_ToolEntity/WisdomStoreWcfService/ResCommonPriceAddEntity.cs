namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreCommonPriceAddService 查询结果的一行（查询的列即 CommonPriceAddEntity 的列）
    /// </summary>
    public class ResCommonPriceAddEntity : Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.CommonPriceAddEntity
    {
    }
}
