/*
 * Holds five strings: an API name, its content and three list fields. The names are in snake case,
 * so serializing by property name keeps those exact keys.
 */
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    //https://developers.weixin.qq.com/miniprogram/dev/framework/open-ability/pagecontext/user-privacy/API.html
    public class ApplyPrivacyInterfaceModel
    {
        public string api_name { get; set; }
        public string content { get; set; }
        public string url_list { get; set; }
        public string pic_list { get; set; }
        public string video_list { get; set; }
    }
}
