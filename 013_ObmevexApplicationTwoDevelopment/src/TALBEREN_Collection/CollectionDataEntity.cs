using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_Collection
{
    /// <summary>
    /// CollectionDataEntity
    /// </summary>
    public class CollectionDataEntity
    {
    }
}
