using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_Collection
{
    /// <summary>
    /// CollectionDicEntity
    /// </summary>
    public class CollectionDicEntity
    {
    }
}
