/*
 * Describes a privacy-settings payload: contact details, a notice method, a media id, an expiry
 * timestamp and a version, plus two nested lists. setting_list holds key/text pairs directly.
 * sdk_privacy_info_list groups further key/text pairs under each SDK name.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    //https://developers.weixin.qq.com/miniprogram/dev/framework/open-ability/pagecontext/user-privacy/config.html
    public class SetPrivacySettingModel
    {
        public string contact_email { get; set; }
        public string contact_phone { get; set; }
        public string contact_qq { get; set; }
        public string contact_weixin { get; set; }
        public string notice_method { get; set; }
        public string media_id { get; set; }
        /// <summary>
        /// Kept as a string, so no numeric parsing or range check happens in this model.
        /// </summary>
        public string store_expire_timestamp { get; set; }
        /// <summary>
        /// Each entry pairs one privacy_key with its privacy_text.
        /// </summary>
        public List<SettingList> setting_list { get; set; }
        public List<SdkPrivacyInfoList> sdk_privacy_info_list { get; set; }
        public string privacy_ver { get; set; }
    }
    public class SettingList
    {
        /// <summary>
        /// getPhoneNumber
        /// </summary>
        public string privacy_key { get; set; }
        public string privacy_text { get; set; }
    }
    public class SdkPrivacyInfoList
    {
        public string sdk_name { get; set; }
        public string sdk_biz_name { get; set; }
        /// <summary>
        /// The same key/text shape as SettingList, but scoped to the enclosing SDK entry.
        /// </summary>
        public List<SdkList> sdk_list { get; set; }
    }
    public class SdkList
    {
        public string privacy_key { get; set; }
        public string privacy_text { get; set; }
    }
}
