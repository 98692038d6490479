/*
 * Holds one full clerk record: login and profile fields, address and contact fields, a set of int
 * flags, hierarchy strings and audit fields. Every member is a plain settable property. All value
 * types are nullable, so any unset flag or date reads as null. Callers copying values to
 * ResCustomerModel must map by name themselves, because neither type converts to the other.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ClientCustomerClerkService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResCustomerClerkModel
    {
        public string CustomerClerkId { get; set; }
        public string CustomerId { get; set; }
        /// <summary>
        /// This nullable int sits beside the string CustomerClerkId, so a clerk carries both a
        /// numeric and a string id.
        /// </summary>
        public int? CustomerClerkIntId { get; set; }
        public string EnCode { get; set; }
        public string LoginName { get; set; }
        public string LoginPassword { get; set; }
        public string PassKey { get; set; }
        public string WechatId { get; set; }
        public string QWechatId { get; set; }
        public string WechatUrl { get; set; }
        public string UserName { get; set; }
        public string Nickname { get; set; }
        public string Avatar { get; set; }
        public int? Sex { get; set; }
        public DateTime? Birthday { get; set; }
        public string Hobby { get; set; }
        public string ResumeNote { get; set; }
        public string ResumeBackground { get; set; }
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
        /// <summary>
        /// CAddFee is the only money value in this row, held as a nullable decimal.
        /// </summary>
        public decimal? CAddFee { get; set; }
        public int? SortCode { get; set; }
        public int? DeleteMark { get; set; }
        public int? EnabledMark { get; set; }
        /// <summary>
        /// CheckMark, SystemMark, SMSMark, RealUserMark and InformationMark are independent
        /// nullable int flags, so any subset can be set.
        /// </summary>
        public int? CheckMark { get; set; }
        public int? SystemMark { get; set; }
        public int? SMSMark { get; set; }
        public int? RealUserMark { get; set; }
        public int? InformationMark { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// GrandParentId, ParentId and ClassList are strings. Any hierarchy they describe is built
        /// outside this class.
        /// </summary>
        public string GrandParentId { get; set; }
        public string ParentId { get; set; }
        public string ClassList { get; set; }
        public string Attributes { get; set; }
        /// <summary>
        /// TopDate is nullable and is kept apart from TopMark at the end of the class. The class
        /// does not keep the two in step.
        /// </summary>
        public DateTime? TopDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public int? TopMark { get; set; }
    }
}
