/*
 * Bundles one main record with its detail rows so that SaveModel can write both in a single
 * transaction.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class SpecialStaticMainModel
    {
        public SpecialStaticMainEntity SpecialStaticMainEntity { get; set; }
        public List<SpecialStaticDetailsEntity> SpecialStaticDetails { get; set; }
    }
}
