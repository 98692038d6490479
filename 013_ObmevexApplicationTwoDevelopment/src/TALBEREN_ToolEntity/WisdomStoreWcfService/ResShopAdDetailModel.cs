using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreShopAdDetailService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResShopAdDetailModel
    {
        public string ShopAdDetailId { get; set; }
        public string ShopAdCategoryId { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public int? Category { get; set; }
        public string CoverPictureUrl { get; set; }
        public string OriginalPictureUrl { get; set; }
        public string Content { get; set; }
        public int? VP { get; set; }
        public int? IP { get; set; }
        public int? Likes { get; set; }
        public int? Shares { get; set; }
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
