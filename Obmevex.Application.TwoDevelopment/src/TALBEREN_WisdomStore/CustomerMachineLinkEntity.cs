/*
 * Maps one row of Store_CustomerMachineLink, which pairs a MachineId with a StoreCustomerId. The
 * class has no Create or Modify, so the caller sets CustomerMachineLinkId, CreateDate and the
 * marks before saving.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_CustomerMachineLink 的一行
    /// </summary>
    [Table("Store_CustomerMachineLink")]
    public class CustomerMachineLinkEntity
    {
        public string CustomerMachineLinkId { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public int? DeleteMark { get; set; }
        public int? EnabledMark { get; set; }
        public string MachineId { get; set; }
        public int? SortCode { get; set; }
        public string StoreCustomerId { get; set; }
    }
}
