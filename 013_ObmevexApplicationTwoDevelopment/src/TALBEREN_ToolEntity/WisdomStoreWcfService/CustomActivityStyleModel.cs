using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreSpecialStyleMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class CustomActivityStyleModel
    {
        public string StyleMainId { get; set; }
        public string StyleName { get; set; }
        public string NickName { get; set; }
        public string CoverPicture { get; set; }
        public string DoorwayStyleCode { get; set; }
        public string DoorwayStyleName { get; set; }
        public string InternalStyleCode { get; set; }
        public string InternalStyleName { get; set; }
        public string BackgroundImage { get; set; }
        public string ForegroundColor { get; set; }
        public string BackgroundColor { get; set; }
        public int? FontSize { get; set; }
        public string FontColor { get; set; }
        public int? BannerMark { get; set; }
        public int? DoorwayDataMark { get; set; }
        public int? DoorwayDataNums { get; set; }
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
