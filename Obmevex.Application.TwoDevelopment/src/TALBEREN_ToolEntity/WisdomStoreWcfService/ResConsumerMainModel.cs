/*
 * Holds one consumer query row that combines profile fields with link fields such as CustomerId,
 * ParentConsumerId, ConsumerId and LevelNums, plus a tag name. It has no behaviour, and nullable
 * value types keep missing values as null.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ClientConsumerMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResConsumerMainModel
    {
        public string ConsumerMainId { get; set; }
        public string CustomerAPPExpandId { get; set; }
        public string UniteId { get; set; }
        /// <summary>
        /// This is a nullable long alongside the string ConsumerMainId and ConsumerCode, so one
        /// consumer carries three identifiers.
        /// </summary>
        public long? ConsumerIntId { get; set; }
        public string ConsumerCode { get; set; }
        public string OpenId { get; set; }
        public string NickName { get; set; }
        public int? Sex { get; set; }
        public string Language { get; set; }
        public string City { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
        public string HeadImgUrl { get; set; }
        public string Remark { get; set; }
        public int? EnabledMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string Mobile { get; set; }
        public string ConsumerLinkId { get; set; }
        public string CustomerId { get; set; }
        /// <summary>
        /// ParentConsumerId, ConsumerId and LevelNums come from the link part of the row and may
        /// all be null when no link exists.
        /// </summary>
        public string ParentConsumerId { get; set; }
        public string ConsumerId { get; set; }
        public int? LevelNums { get; set; }
        public string RealName { get; set; }
        /// <summary>
        /// TagMainName is one string, so a consumer with several tags yields either several rows or
        /// a combined value, depending on the query.
        /// </summary>
        public string TagMainName { get; set; }
    }
}
