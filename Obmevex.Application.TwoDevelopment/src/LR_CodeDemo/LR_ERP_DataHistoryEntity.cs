using System;

namespace Obmevex.Application.TwoDevelopment.LR_CodeDemo
{
    /// <summary>
    /// ERP呆滞品处置历史记录（表 LR_ERP_DataHistory）
    /// </summary>
    public class LR_ERP_DataHistoryEntity
    {
    }
}
