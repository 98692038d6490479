using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.LR_CodeDemo
{
    /// <summary>
    /// 库存示例
    /// </summary>
    public interface StockDemoIBLL
    {
        IEnumerable<LR_Demo_StockEntity> GetPageList(Util.Pagination pagination, string queryJson);
        IEnumerable<LR_Demo_StockEntity> GetStock(string stockArea);
        LR_Demo_StockEntity GetLR_Demo_StockEntity(string keyValue);
        void DeleteEntity(string keyValue);
        void SaveEntity(string keyValue, LR_Demo_StockEntity entity);
    }
}
