namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreSpecialStyleDetailsService 查询结果的一行（查询的列即 SpecialStyleDetailsEntity 的列）
    /// </summary>
    public class ResSpecialStyleDetailsModel : Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore.SpecialStyleDetailsEntity
    {
    }
}
