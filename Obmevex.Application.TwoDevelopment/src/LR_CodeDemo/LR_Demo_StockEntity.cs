/*
 * Maps table LR_Demo_Stock. StockDemoService assigns F_Id and filters by F_StockArea.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.LR_CodeDemo
{
    /// <summary>
    /// 库存示例（表 LR_Demo_Stock）
    /// </summary>
    [Table("LR_Demo_Stock")]
    public class LR_Demo_StockEntity
    {
        public string F_Id { get; set; }
        public string F_StockArea { get; set; }
    }
}
