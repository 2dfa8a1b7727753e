using Zenmera.PopStars;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class ClassicStarManager : StarManagerBase
    {
        public ClassicStarManager(float time, int gridRows, int gridCols, float clearPenaltyRate, float difficultRate)
            : base(time, gridRows, gridCols, clearPenaltyRate, difficultRate)
        {

        }

        protected override bool CheckIfFinish()
        {
            // Also ends the game when every colour group holds at most one star, so no pop is
            // left.
            bool noWayStay = base.CheckIfFinish();
            if (!noWayStay)
            {
                //check if only self left
                noWayStay = true;
                // Reads groups 0 to Yellow by index, so StarGroups must be ordered by colour code.
                for (int i = 0; i < 1 + (int)Star.StarColor.Yellow; i++)
                {
                    if (StarGroups[i].AllStars.Length > 1)
                    {
                        noWayStay = false;
                        break;
                    }
                }
            }
            return noWayStay;
        }
    }
}
