/*
 * Maps one row of Store_MachineMain: a machine with its device identity, WeChat and contact
 * details, status marks and audit fields. The NotMapped properties at the end are not table
 * columns. They travel with the object but are left out of the mapping, so saving the entity does
 * not write them. Create and Modify set only the key and one timestamp and leave every other field
 * as the caller set it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_MachineMain 的一行
    /// </summary>
    [Table("Store_MachineMain")]
    public class MachineMainEntity
    {
        public string MachineId { get; set; }
        public string EnCode { get; set; }
        public string Nickname { get; set; }
        public string MachineSupplier { get; set; }
        public string MachineBatchNo { get; set; }
        public string MachineCode { get; set; }
        public string MachineName { get; set; }
        public string MachineSystem { get; set; }
        /// <summary>
        /// MachineCreateDate is a separate column from CreateDate. Create sets only CreateDate, so
        /// this column keeps whatever the caller assigns.
        /// </summary>
        public DateTime? MachineCreateDate { get; set; }
        public int? MachineInitMark { get; set; }
        public string MachineAppId { get; set; }
        public string WechatId { get; set; }
        public string Avatar { get; set; }
        public string CustTypeId { get; set; }
        public int? CustLevelId { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string Street { get; set; }
        public string Address { get; set; }
        public string Contact { get; set; }
        public string Mobile { get; set; }
        public string SMSMobile { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
        public string QQ { get; set; }
        public string Email { get; set; }
        public int? SortCode { get; set; }
        public int? DeleteMark { get; set; }
        public int? EnabledMark { get; set; }
        public int? CheckMark { get; set; }
        public int? SystemMark { get; set; }
        public int? SMSMark { get; set; }
        public int? WifiMark { get; set; }
        /// <summary>
        /// OnlineMark, AutoCheckMark, AutoCheckLastDate and ErrorCode are never set by Create or
        /// Modify. A new object holds null in each of them until assigned.
        /// </summary>
        public int? OnlineMark { get; set; }
        public int? AutoCheckMark { get; set; }
        public DateTime? AutoCheckLastDate { get; set; }
        public string ErrorCode { get; set; }
        public string Attributes { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        /// <summary>
        /// From here down every property is NotMapped, so each one stays unset unless a query or a
        /// caller fills it.
        /// </summary>
        [NotMapped]
        public string LoginName { get; set; }
        [NotMapped]
        public string CustomerName { get; set; }
        /// <summary>
        /// On CustomerMachineLinkEntity a property of this same name is a real column that sits
        /// beside MachineId. Here it is only a carried value.
        /// </summary>
        [NotMapped]
        public string StoreCustomerId { get; set; }
        [NotMapped]
        public string CusEnCode { get; set; }
        [NotMapped]
        public string UserName { get; set; }
        [NotMapped]
        public string MLoginName { get; set; }

        /// <summary>
        /// 新增前调用：生成主键
        /// </summary>
        public void Create()
        {
            this.MachineId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }

        /// <summary>
        /// 修改前调用：主键取 keyValue
        /// </summary>
        public void Modify(string keyValue)
        {
            // CreateDate and MachineCreateDate are left as the object holds them.
            this.MachineId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
