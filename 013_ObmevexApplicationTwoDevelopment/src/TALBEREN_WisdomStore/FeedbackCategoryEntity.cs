using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// FeedbackCategoryEntity
    /// </summary>
    public class FeedbackCategoryEntity
    {
    }
}
