using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.LR_CodeDemo
{
    /// <summary>
    /// ERP呆滞品处置历史记录（表 LR_ERP_DataHistory）
    /// </summary>
    [Table("LR_ERP_DataHistory")]
    public class LR_ERP_DataHistoryEntity
    {
        public string F_Id { get; set; }
    }
}
