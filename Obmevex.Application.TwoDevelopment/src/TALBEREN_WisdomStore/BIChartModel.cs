/*
 * Pairs a text label with an integer count for one chart data point.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class BIChartModel
    {
        public string QtyName { get; set; }

        public int Qty { get; set; }
    }
}
