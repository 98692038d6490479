/*
 * Declares a class holding one nullable integer property.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class TagsEntity
    {
        /// <summary>
        /// Null until a value is assigned.
        /// </summary>
        public int? MyProperty { get; set; }
    }
}
