/*
 * Holds one consumer tag row with owner, name, flags and audit fields.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ConsumerTagMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResConsumerTagMain
    {
        public string ConsumerTagMainId { get; set; }
        public string CustomerId { get; set; }
        public string TagMainName { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        /// <summary>
        /// SystemMark is a nullable int flag stored next to the creator fields.
        /// </summary>
        public int? SystemMark { get; set; }
        public DateTime? ModifyDate { get; set; }
    }
}
