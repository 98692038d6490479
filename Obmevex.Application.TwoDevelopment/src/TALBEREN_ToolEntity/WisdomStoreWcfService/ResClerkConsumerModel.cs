/*
 * Holds one consumer row joined with the clerk linked to it, so consumer fields and Clerk-prefixed
 * fields sit side by side. The class has no logic.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ClientConsumerMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResClerkConsumerModel
    {
        public string ConsumerMainId { get; set; }
        public string CustomerAPPExpandId { get; set; }
        public string UniteId { get; set; }
        public string OpenId { get; set; }
        public string NickName { get; set; }
        public int? Sex { get; set; }
        public string HeadImgUrl { get; set; }
        public string Remark { get; set; }
        public int? EnabledMark { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// This is a nullable long next to the string ConsumerMainId, so the row carries both a
        /// numeric and a string identifier.
        /// </summary>
        public long? ConsumerIntId { get; set; }
        public string ConsumerCode { get; set; }
        /// <summary>
        /// CustomerClerkId, ClerkNickname and ClerkMobile come from the joined clerk and may be
        /// null when no clerk is linked.
        /// </summary>
        public string CustomerClerkId { get; set; }
        public string ClerkNickname { get; set; }
        public string ClerkMobile { get; set; }
        public string Contact { get; set; }
        public string RealName { get; set; }
    }
}
