/*
 * Holds one row linking a customer, a clerk and a consumer, with audit fields. It has no logic.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ClientCustomerClerkConsumerLinkService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResCustomerClerkConsumerLinkModel
    {
        public string CustomerClerkConsumerLinkId { get; set; }
        public string CustomerId { get; set; }
        public string CustomerClerkId { get; set; }
        public string ConsumerId { get; set; }
        /// <summary>
        /// OriginalId is a separate string id kept alongside ConsumerId.
        /// </summary>
        public string OriginalId { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        /// <summary>
        /// LevelNums and ParentConsumerId mirror the same pair in ResConsumerMainModel. Both are
        /// nullable.
        /// </summary>
        public int? LevelNums { get; set; }
        public string ParentConsumerId { get; set; }
    }
}
