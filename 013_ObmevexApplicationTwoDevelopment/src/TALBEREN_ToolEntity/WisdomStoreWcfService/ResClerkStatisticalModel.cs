using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResClerkStatisticalModel
    /// </summary>
    public class ResClerkStatisticalModel
    {
        public string AcceptType { get; set; }
        public string ConfirmOrderCnt { get; set; }
    }
}
