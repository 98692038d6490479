/*
 * Row with a string certificate id, a title and a nullable sort order.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ProductMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class CertificateEntity
    {
        public string CertificateId { get; set; }
        public string Title { get; set; }
        public int? SortCode { get; set; }
    }
}
