namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreActiveChannelsService 查询结果的一行（查询的列即 ActiveChannelsEntity 的列）
    /// </summary>
    public class ResActiveChannelModel : Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.ActiveChannelsEntity
    {
    }
}
