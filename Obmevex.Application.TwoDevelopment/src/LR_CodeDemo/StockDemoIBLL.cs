namespace Obmevex.Application.TwoDevelopment.LR_CodeDemo
{
    /// <summary>
    /// 库存示例
    /// </summary>
    public interface StockDemoIBLL
    {
    }
}
