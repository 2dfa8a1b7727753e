/*
 * Records that the cell at column and row holds a poison star.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class PoisionBehavior : StarBehavior
    {
        public PoisionBehavior(int column, int row) 
            : base(BehaviorType.Poision, column, row)
        {

        }
    }
}
