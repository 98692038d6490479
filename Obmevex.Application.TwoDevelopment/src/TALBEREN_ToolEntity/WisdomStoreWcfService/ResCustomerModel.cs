/*
 * Holds one extended customer record: admin-link ids, login and profile fields, contact data, a
 * set of int flags, hierarchy strings, salesman, payment, contract, shop gold-price and Plus
 * fields, and audit columns. Every member is a settable property with no logic. Nearly all value
 * types are nullable, so unset flags, amounts and dates read as null. Two members, parentEnCode
 * and ParentEnCodeName, are read by name exactly as spelled.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ClientCustomerMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResCustomerModel
    {
        /// <summary>
        /// CustomerAdminLinkId and CustomerAdminMainId lead the row ahead of CustomerId, and each
        /// may be null.
        /// </summary>
        public string CustomerAdminLinkId { get; set; }
        public string CustomerAdminMainId { get; set; }
        public string CustomerId { get; set; }
        /// <summary>
        /// This is int? here, while consumer rows use long? for their numeric id.
        /// </summary>
        public int? CustomerIntId { get; set; }
        public string EnCode { get; set; }
        public string LoginName { get; set; }
        public string LoginPassword { get; set; }
        public string PassKey { get; set; }
        public string UserName { get; set; }
        public string Nickname { get; set; }
        public string BrandManageId { get; set; }
        public string BrandName { get; set; }
        public string Avatar { get; set; }
        public int? Sex { get; set; }
        public DateTime? Birthday { get; set; }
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
        public string WechatId { get; set; }
        public int? SortCode { get; set; }
        public int? DeleteMark { get; set; }
        public int? EnabledMark { get; set; }
        public int? CheckMark { get; set; }
        /// <summary>
        /// VirtualMark, PlusMark and the other Mark members are separate nullable int flags.
        /// Nothing ties them to each other.
        /// </summary>
        public int? VirtualMark { get; set; }
        public int? PlusMark { get; set; }
        public int? SystemMark { get; set; }
        public int? SMSMark { get; set; }
        public int? RealUserMark { get; set; }
        public int? InformationMark { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        public string Tags { get; set; }
        /// <summary>
        /// GrandParentId, ParentId and ClassList are free strings, the same as in
        /// ResCustomerClerkModel.
        /// </summary>
        public string GrandParentId { get; set; }
        public string ParentId { get; set; }
        public string ClassList { get; set; }
        public int? NewAccountMark { get; set; }
        public string Attributes { get; set; }
        public string ThirdPromotionId { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public int? ClientCategory { get; set; }
        public string SalesmanUserId { get; set; }
        public int? PaymentType { get; set; }
        /// <summary>
        /// PaymentAmount is a whole-number int?, unlike the decimal money values elsewhere, so
        /// fractions cannot be stored.
        /// </summary>
        public int? PaymentAmount { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public int? ContractMark { get; set; }
        public DateTime? ContractDate { get; set; }
        /// <summary>
        /// The flag and the id are separate, so an id may be present whatever the flag holds.
        /// </summary>
        public int? ShopGoldPriceV2SetMark { get; set; }
        public string ShopGoldPriceV2SetId { get; set; }
        /// <summary>
        /// This member starts with a lower-case letter, unlike ParentEnCodeName below.
        /// </summary>
        public string parentEnCode { get; set; }
        public string SalesmanUserName { get; set; }
        public string ParentEnCodeName { get; set; }
        /// <summary>
        /// PlusTestMark and PlusExpirationDate sit beside PlusMark. All three are independently
        /// nullable.
        /// </summary>
        public int? PlusTestMark { get; set; }
        public DateTime? PlusExpirationDate { get; set; }
    }
}
