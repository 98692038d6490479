using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// FeedbackEntity
    /// </summary>
    public class FeedbackEntity
    {
    }
}
