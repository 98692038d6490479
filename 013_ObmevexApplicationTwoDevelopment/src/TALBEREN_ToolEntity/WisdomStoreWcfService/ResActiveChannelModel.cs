using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreActiveChannelsService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResActiveChannelModel
    {
        public string ActiveChannelId { get; set; }
        public string ChannelCode { get; set; }
        public int? CategoryId { get; set; }
        public string CustomerId { get; set; }
        public string ChannelName { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
    }
}
