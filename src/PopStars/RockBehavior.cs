/*
 * Records a rock cell at column and row together with its unrockTimes count.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class RockBehavior : StarBehavior
    {
        public int unrockTimes;
        public RockBehavior(int column, int row, int unrockT)
            : base(BehaviorType.Rock, column, row)
        {
            unrockTimes = unrockT;
        }
    }
}
