using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreSpecialStyleDetailsService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResSpecialStyleDetailsModel
    {
        public string StyleDetailsId { get; set; }
        public string StyleMainId { get; set; }
        public int? DataCategory { get; set; }
        public string DataName { get; set; }
        public string DataValue { get; set; }
        public string ForegroundImage { get; set; }
        public string BackgroundImage { get; set; }
        public string ForegroundColor { get; set; }
        public string BackgroundColor { get; set; }
        public int? FontSize { get; set; }
        public string FontColor { get; set; }
        public string Note { get; set; }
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
