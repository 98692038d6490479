/*
 * Holds one clerk statistics row that combines clerk account fields with aggregated order figures.
 * The class contains no computation.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ClientCustomerClerkService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResClerkStatisticalModel
    {
        public decimal? CumulativeOrderAmount { get; set; }
        public string CustomerAdminLinkId { get; set; }
        public string CustomerAdminMainId { get; set; }
        public string CustomerId { get; set; }
        public string UserName { get; set; }
        public string Nickname { get; set; }
        public string Avatar { get; set; }
        public string Mobile { get; set; }
        public DateTime? CreateDate { get; set; }
        public int? AcceptType { get; set; }
        /// <summary>
        /// ConfirmOrderCnt is a string even though CumulativeOrderAmount is decimal?, so the count
        /// must be parsed before arithmetic.
        /// </summary>
        public string ConfirmOrderCnt { get; set; }
    }
}
