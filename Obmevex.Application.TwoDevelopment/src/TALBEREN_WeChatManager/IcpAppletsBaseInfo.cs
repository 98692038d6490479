/*
 * Plain data holders with get/set properties and no logic. IcpAppletsBaseInfo carries an appid, a
 * name, integer service content types, a list of nrlx_detail entries and a comment string. Each
 * nrlx_detail pairs an integer Type with Code and Media strings.
 */
using System.Collections.Generic;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    public class IcpAppletsBaseInfo
    {
        public string appid { get; set; }
        public string name { get; set; }
        /// <summary>
        /// 小区电梯内，其他场景，网上服务（新增类目:网上客运服务），其他交通运输服务-交通工具维护、技术服务、管理，其他接客服务-城市公共交通服务，其他接客服务-其他接客服务，出租车类需要申报 运输许可证，小区电梯内类需要申报 建设工程规划许可证，其他场景类需要申报 营业执照
        /// </summary>
        public List<int> service_content_types { get; set; }
        public List<nrlx_detail> nrlx_details { get; set; }

        ///<summary>
        ///  接入方扩展信息字段，用于账户查询 
        /// </summary>
        public string comment { get; set; }
    }
    public class nrlx_detail
    {
        public int Type { get; set; }
        public string Code { get; set; }
        public string Media { get; set; }

    }

}
