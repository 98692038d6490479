using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ResFeedbackModel
    /// </summary>
    public class ResFeedbackModel
    {
    }
}
