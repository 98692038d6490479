/*
 * Maps one Store_CommonAPPADMachineLink row that pairs an APPADId with a MachineId, with nullable
 * marks and a nullable sort order. Nothing in this class fills the key or CreateDate, so whoever
 * builds the instance sets them.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_CommonAPPADMachineLink 的一行
    /// </summary>
    [Table("Store_CommonAPPADMachineLink")]
    public class CommonAPPADMachineLinkEntity
    {
        public string APPADMachineLinkId { get; set; }
        public string APPADId { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public int? DeleteMark { get; set; }
        public int? EnabledMark { get; set; }
        public string MachineId { get; set; }
        public int? SortCode { get; set; }
    }
}
