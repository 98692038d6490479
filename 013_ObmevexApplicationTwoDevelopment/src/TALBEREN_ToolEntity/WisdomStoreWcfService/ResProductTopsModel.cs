using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreProductTopsService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResProductTopsModel
    {
        public string ProductTopId { get; set; }
        public string EnCode { get; set; }
        public string ChannelCode { get; set; }
        public int? CategoryId { get; set; }
        public string TopTitle { get; set; }
        public string TopSubTitle { get; set; }
        public int? NavCategroyId { get; set; }
        public string NavPicture { get; set; }
        public string NavPictureSelect { get; set; }
        public int? TopNums { get; set; }
        public int? RandomMark { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
    }
}
