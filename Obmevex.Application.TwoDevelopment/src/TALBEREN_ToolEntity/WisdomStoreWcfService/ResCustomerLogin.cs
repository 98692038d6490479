/*
 * Holds one login query row of account, profile, address, brand and QR-code fields. It has no
 * behaviour.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CustomerMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResCustomerLogin
    {
        /// <summary>
        /// This member is named userid in lower case, unlike every other member here, and callers
        /// must use that exact name.
        /// </summary>
        public string userid { get; set; }
        public string CustomerId { get; set; }
        public string EnCode { get; set; }
        public string LoginName { get; set; }
        public string UserName { get; set; }
        public string Nickname { get; set; }
        public string Avatar { get; set; }
        public string Mobile { get; set; }
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// QRCodePay and QRCodeKF are plain strings. Their content format is set by whatever fills
        /// them.
        /// </summary>
        public string QRCodePay { get; set; }
        public string QRCodeKF { get; set; }
        public string Description { get; set; }
        public int? EnabledMark { get; set; }
        public int? CheckMark { get; set; }
        public int? SystemMark { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string Street { get; set; }
        public string Address { get; set; }
        public string Contact { get; set; }
        public string BrandName { get; set; }
        public string BrandADNote { get; set; }
        public string CustomerEnCode { get; set; }
    }
}
