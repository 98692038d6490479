/*
 * Carries one active account row: string ids, nickname and mobile, with nullable integer Category,
 * GoldScore, Integral and EnabledMark, and creation stamps. It has no logic, so null numbers mean
 * no value rather than zero.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreActiveAccountService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResActiveAccountModel
    {
        public string AccountId { get; set; }
        public string CustomerId { get; set; }
        public int? Category { get; set; }
        public string VisitId { get; set; }
        public string NickName { get; set; }
        public string Mobile { get; set; }
        public int? GoldScore { get; set; }
        public int? Integral { get; set; }
        public int? EnabledMark { get; set; }
        public string Remarks { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public string and { get; set; }
    }
}
