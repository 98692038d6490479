/*
 * Carries one activity centre row: ids, name, customer, nullable start and end dates, and nullable
 * status, delete, enabled and sort values. It has no logic, and it does not check that the start
 * date comes before the end date.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreActivityCenterService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResActiveCenterModel
    {
        public string ActivityCenterId { get; set; }
        public string CouponMainId { get; set; }
        public string ActiveName { get; set; }
        public string CustomerId { get; set; }
        public DateTime? ActivityStartDate { get; set; }
        public DateTime? ActivityEndDate { get; set; }
        public int? ActiveStatus { get; set; }
        public string Remark { get; set; }
        public int? DeleteMark { get; set; }
        public int? EnabledMark { get; set; }
        public int? SortCode { get; set; }
        public string CreateUserId { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserName { get; set; }
    }
}
