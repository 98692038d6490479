using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// CustomerCollectionEntity
    /// </summary>
    public class CustomerCollectionEntity
    {
    }
}
