/*
 * Keeps a grid topped up with new stars and picks each new star's colour by a weighted random
 * draw. SetDifficultParam reads the weights into a base list. A working copy of that list is
 * sorted by colour and turned into running totals. IncColorProbability rebuilds the working copy
 * from the base list with one colour raised. SetupGroups fills empty slots before the base class
 * forms groups, so new stars can join groups at once, and this mode turns off the final score
 * step.
 */
using Zenmera.PopStars;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Zenmera.PopStars
{
    public class InfiniteStarManager : StarManagerBase
    {
        class ColorProbability
        {
            public Star.StarColor color;
            public float probability;

            public ColorProbability(Star.StarColor cl, float proba)
            {
                color = cl;
                probability = proba;
            }
        }

        /// <summary>
        /// Sum of all working weights. It equals the last running total in caculatingProbability
        /// and is the upper bound of each colour draw.
        /// </summary>
        private float totalProbability;
        /// <summary>
        /// Base weights as parsed. They are never changed after parsing, so each boost starts again
        /// from these values.
        /// </summary>
        private List<ColorProbability> colorsProbability = new List<ColorProbability>();
        /// <summary>
        /// Takes "color,weight" pairs joined by ';'. For example "1,2;3,1" gives running totals 2
        /// and 3, and totalProbability is 3. A null or empty string leaves all weights as they
        /// were.
        /// </summary>
        public void SetDifficultParam(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                string[] cs = s.Split(';');
                colorsProbability.Clear();
                foreach (string c in cs)
                {
                    string[] infos = c.Split(',');
                    Star.StarColor cl = (Star.StarColor)(int.Parse(infos[0]));
                    float p = float.Parse(infos[1]);
                    colorsProbability.Add(new ColorProbability(cl, p));
                }

                // Copies each entry, so turning the copy into running totals does not overwrite
                // the base weights.
                caculatingProbability = colorsProbability.ConvertAll(cp => new ColorProbability(cp.color, cp.probability));
                caculatingProbability.Sort((ColorProbability a, ColorProbability b) => { return a.color.CompareTo(b.color); });
                totalProbability = 0;
                foreach (ColorProbability cp in caculatingProbability)
                {
                    totalProbability += cp.probability;
                    cp.probability = totalProbability;
                }
            }
        }

        /// <summary>
        /// Working weights, sorted by colour, where each probability holds the running total up to
        /// and including that colour.
        /// </summary>
        private List<ColorProbability> caculatingProbability = new List<ColorProbability>();

        public InfiniteStarManager(float size, int gridRows, int gridCols, float baseScreenX, float baseScreenY)
            : base(size, gridRows, gridCols, baseScreenX, baseScreenY)
        {

        }

        /// <summary>
        /// Starts from the base weights each time, so a second call replaces the previous boost
        /// rather than adding to it. If the colour is not in the base list, no weight is raised.
        /// </summary>
        public void IncColorProbability(Star.StarColor color, float proba)
        {
            caculatingProbability = colorsProbability.ConvertAll(cp => new ColorProbability(cp.color, cp.probability));
            caculatingProbability.Sort((ColorProbability a, ColorProbability b) => { return a.color.CompareTo(b.color); });
            foreach (ColorProbability cp in caculatingProbability)
            {
                if (cp.color == color)
                {
                    cp.probability += proba;
                    break;
                }
            }

            totalProbability = 0;
            foreach (ColorProbability cp in caculatingProbability)
            {
                totalProbability += cp.probability;
                cp.probability = totalProbability;
            }

            SetState(State.Waiting,0);
        }

        /// <summary>
        /// Fills empty slots first so the base grouping also sees the new stars.
        /// </summary>
        protected override void SetupGroups()
        {
            FillEmpityGrid();
            base.SetupGroups();
        }

        /// <summary>
        /// Opts this mode out of the final score step.
        /// </summary>
        protected override bool ShouldCaculateFinalScore()
        {
            return false;
        }

        /// <summary>
        /// Reused for each fill and cleared at the start, so it only holds the stars added by the
        /// latest fill.
        /// </summary>
        private List<Star> addedStars = new List<Star>();

        private void FillEmpityGrid()
        {
            addedStars.Clear();
            for (int r = 0; r < starMatrix.Count; r++)
            {
                // Walks each inner list from its last index down and stops at the first occupied
                // slot. Only the trailing run of empty slots is filled, and a gap below an
                // occupied slot stays null.
                for (int c = starMatrix[r].Count - 1; c >= 0; c--)
                {
                    if (starMatrix[r][c] == null)
                    {
                        //add star
                        Star star = new Star(this, r, gridRows - 1 - c, Star.StarColor.Red);
                        starMatrix[r][c] = star;
                        stars.Add(star);
                        addedStars.Add(star);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if (addedStars.Count > 0)
            {
                if (caculatingProbability.Count > 0)
                {
                    foreach (Star star in addedStars)
                    {
                        // Picks the first colour whose running total is at least the draw. With
                        // totals 2 and 3, a draw of 2.4 gives the second colour.
                        float randomNum = Random.Random(0, totalProbability);
                        foreach (ColorProbability cp in caculatingProbability)
                        {
                            if (cp.probability >= randomNum)
                            {
                                star.Color = cp.color;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // With no weights set, colours come from an integer draw over a fixed range
                    // instead.
                    foreach (Star star in addedStars)
                    {
                        star.Color = (Star.StarColor)(Random.RandomInt(1, 6));
                    }
                }
                NotifyAddStars(addedStars.ToArray());
            }
        }

    }
}
