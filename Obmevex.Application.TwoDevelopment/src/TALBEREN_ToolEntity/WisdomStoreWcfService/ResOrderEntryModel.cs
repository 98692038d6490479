namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreClientOrderEntryService 查询结果的一行（查询的列即 ClientOrderEntryEntity 的列）
    /// </summary>
    public class ResOrderEntryModel : Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.ClientOrderEntryEntity
    {
    }
}
