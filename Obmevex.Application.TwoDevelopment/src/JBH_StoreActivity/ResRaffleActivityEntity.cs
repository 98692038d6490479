/*
 * Groups one raffle activity with its award and task lists so they can be saved together in one
 * call.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public class ResRaffleActivityEntity
    {
        public RaffleActivityEntity RaffleActivityEntity { get; set;}
        public List<ActivityAwardsEntity> ActivityAwards { get;set;}
        public List<ActivityTaskEntity> ActivityTasks { get; set; }
    }
}
