/*
 * Holds an audit id and a status, both kept as plain strings.
 */
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public class VersionCheckResultModel
    {
        public string auditid { get; set; }
        public string status { get; set; }
    }

}
