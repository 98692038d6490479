/*
 * Pairs one ad with the activity content that SaveAPPADModel saves alongside it.
 */
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CommonAPPADModel
    {
        public CommonAPPADEntity CommonAPPADEntity { get; set; }

        public ActivityContentMainEntity ActivityContentMainEntity { get; set; }
    }
}
