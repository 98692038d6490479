namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CommonAPPSkinDetailService 查询结果的一行（查询的列即 CommonAPPSkinDetailEntity 的列）
    /// </summary>
    public class ResCommonAPPSkinDetail : Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.CommonAPPSkinDetailEntity
    {
    }
}
