/*
 * Applies one power-up to a manager exactly once. Execute switches on the item's type and then
 * checks that the item subclass or the manager type matches before it calls the manager. When they
 * do not match, the item does nothing. The command is cleared at the end, so a second Execute has
 * no effect.
 */
using System.Linq;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class PropItemExecutor
    {
        private PropItem cmd;
        private StarManagerBase manager;
        public PropItemExecutor(StarManagerBase mng, PropItem propItem)
        {
            this.manager = mng;
            this.cmd = propItem;
        }
        public void Execute()
        {
            if (cmd != null)
            {

                // The switch goes by the type field, not by the object's class. An item whose type
                // and subclass disagree does nothing.
                switch (cmd.type)
                {
                    case PropType.RowErase:
                        {
                            // Erase targets are cached in the item, so repeated calls before the
                            // clear would hit the same rows.
                            if (cmd is RowErasePropItem)
                            {
                                manager.EraseRow(((RowErasePropItem)cmd).GetEraseRows(manager).ToArray());
                            }
                            break;
                        }
                    case PropType.ColErase:
                        {
                            if (cmd is ColErasePropItem)
                            {
                                manager.EraseCol(((ColErasePropItem)cmd).GetEraseCols(manager).ToArray());
                            }
                            break;
                        }
                    case PropType.RandomErase:
                        {
                            if (cmd is RandomErasePropItem)
                            {
                                manager.EraseRandom(((RandomErasePropItem)cmd).GetRandomEraseStars(manager));
                            }
                            break;
                        }
                    case PropType.IncScore:
                        {
                            // The value is cut to an int, so 2.9 becomes 2.
                            manager.UseIncScoreProp((int)cmd.value);
                            break;
                        }
                    case PropType.IncTime:
                        {
                            // Time and step power-ups only act on their own manager kinds and are
                            // ignored in other modes.
                            if (manager is TimeLimitedStarManager)
                            {
                                ((TimeLimitedStarManager)manager).IncTime(cmd.value);
                            }
                            break;
                        }
                    case PropType.IncStep:
                        {
                            // The step count is cut to an int, as for IncScore.
                            if (manager is StepLimitedStarManager)
                            {
                                ((StepLimitedStarManager)manager).IncStep((int)cmd.value);
                            }
                            break;
                        }
                    case PropType.IncRedProb:
                        {
                            // Each colour boost reaches IncColorProbability, which rebuilds from
                            // the base weights, so boosts replace each other rather than add up.
                            if (manager is InfiniteStarManager)
                            {
                                ((InfiniteStarManager)manager).IncColorProbability(Star.StarColor.Red, cmd.value);
                            }
                            break;
                        }
                    case PropType.IncVioletProb:
                        {
                            if (manager is InfiniteStarManager)
                            {
                                ((InfiniteStarManager)manager).IncColorProbability(Star.StarColor.Violet, cmd.value);
                            }
                            break;
                        }
                    case PropType.IncBlueProb:
                        {
                            if (manager is InfiniteStarManager)
                            {
                                ((InfiniteStarManager)manager).IncColorProbability(Star.StarColor.Blue, cmd.value);
                            }
                            break;
                        }
                    case PropType.IncGreenProb:
                        {
                            if (manager is InfiniteStarManager)
                            {
                                ((InfiniteStarManager)manager).IncColorProbability(Star.StarColor.Green, cmd.value);
                            }
                            break;
                        }
                    case PropType.IncYellowProb:
                        {
                            if (manager is InfiniteStarManager)
                            {
                                ((InfiniteStarManager)manager).IncColorProbability(Star.StarColor.Yellow, cmd.value);
                            }
                            break;
                        }
                }
            }
            // Clears the command even when it was null or unmatched, so the executor is
            // single-use.
            cmd = null;
        }
    }
}
