using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CommonAPPSkinService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResCommonAPPSkin
    {
        public string APPSkinId { get; set; }
        public int? CategoryId { get; set; }
        public int? UseMode { get; set; }
        public string SkinName { get; set; }
        public string SkinLogoUrl { get; set; }
        public string GlobalColor { get; set; }
        public string GlobalBackground { get; set; }
        public string FontName { get; set; }
        public int? FontSize { get; set; }
        public string FontColor { get; set; }
        public string Note { get; set; }
        public string Tag { get; set; }
        public int? SystemMark { get; set; }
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
