using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResActiveAccountModel
    /// </summary>
    public class ResActiveAccountModel
    {
        public string AccountId { get; set; }
        public string CustomerId { get; set; }
        public int? Category { get; set; }
        public string VisitId { get; set; }
        public string NickName { get; set; }
        public string Mobile { get; set; }
        public decimal? GoldScore { get; set; }
        public string Integral { get; set; }
        public int? EnabledMark { get; set; }
        public string Remarks { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public string and { get; set; }
    }
}
