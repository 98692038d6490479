namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CommonAPPSkinService 查询结果的一行（查询的列即 CommonAPPSkinEntity 的列）
    /// </summary>
    public class ResCommonAPPSkin : Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.CommonAPPSkinEntity
    {
    }
}
