/*
 * Records that the cell at column and row holds an iced star.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class IcedBehavior : StarBehavior
    {
        public IcedBehavior(int column, int row)
            : base(BehaviorType.Iced, column, row)
        {

        }
    }
}
