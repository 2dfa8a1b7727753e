using Zenmera.PopStars;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class ClassicStarManager : StarManagerBase
    {
        public ClassicStarManager(float size, int gridRows, int gridCols, float baseScreenX, float baseScreenY)
            : base(size, gridRows, gridCols, baseScreenX, baseScreenY)
        {

        }

        protected override bool CheckIfFinish()
        {
            // Also ends the game when every group holds at most one star, so no pop is left, once
            // the points of the last pop have landed.
            bool noWayStay = base.CheckIfFinish();
            if (!noWayStay)
            {
                //check if only self left
                noWayStay = ScoreNotifiers.Count == 0;
                for (int i = 0; i < StarGroups.Count; i++)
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
