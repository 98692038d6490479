using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CommonAPPSkinDetailService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResCommonAPPSkinDetail
    {
        public string APPSkinDetailId { get; set; }
        public string APPSkinId { get; set; }
        public string ScenesId { get; set; }
        public int? SkinModel { get; set; }
        public string SkinValue { get; set; }
        public string SkinFont { get; set; }
        public string ValueA { get; set; }
        public string ValueB { get; set; }
        public string ValueC { get; set; }
        public string ValueD { get; set; }
        public int? EnabledMark { get; set; }
        public int? DeleteMark { get; set; }
        public int? SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public string ParentAPPSkinName { get; set; }
    }
}
