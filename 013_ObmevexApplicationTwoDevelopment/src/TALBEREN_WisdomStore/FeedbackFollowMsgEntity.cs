using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// FeedbackFollowMsgEntity
    /// </summary>
    public class FeedbackFollowMsgEntity
    {
    }
}
