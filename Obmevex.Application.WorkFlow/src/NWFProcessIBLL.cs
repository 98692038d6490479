using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.WorkFlow
{
    /// <summary>
    /// 描 述：流程实例
    /// </summary>
    public interface NWFProcessIBLL
    {
        /// <summary>我的待办：用户未办的审批任务所在的进行中流程；queryJson: StartTime, EndTime</summary>
        IEnumerable<NWFProcessEntity> GetMyTaskPageList(UserInfo userInfo, Pagination pagination, string queryJson, string schemeCode, string projectId);
        /// <summary>我的消息（传阅）；queryJson: StartTime, EndTime, IsLook（0 未阅，1 已阅）；isAll 时不看 IsLook</summary>
        IEnumerable<NWFProcessEntity> GetMyMessageList(UserInfo userInfo, Pagination pagination, string queryJson, string schemeCode, string projectId, bool isAll);
    }
}
