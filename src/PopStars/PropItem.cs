/*
 * Holds the data for one power-up, with subclasses that choose which stars, rows or columns to
 * erase. Each subclass picks its targets on the first call using the manager's random source, then
 * caches them. Later calls return the same targets as long as the cache is not empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenmera.PopStars
{
    /// <summary>
    /// One power-up effect: what it does and how much. PropItemExecutor applies it.
    /// </summary>
    public class PropItem
    {
        public PropType type;
        public float value;

        public PropItem(PropType type, float value)
        {
            this.type = type;
            this.value = value;
        }
    }

    /// <summary>
    /// Picks up to value connected stars, spreading out from one random cell.
    /// </summary>
    public class RandomErasePropItem : PropItem
    {
        private HashSet<Star> eraseStars = new HashSet<Star>();

        public RandomErasePropItem(PropType t, float v)
            : base(t, v)
        {

        }

        /// <summary>
        /// Spreads breadth first from a random cell through the cells that FindNearestTarget
        /// returns, and counts only new stars. It lowers value as it goes, so the item's value is
        /// used up. With a value of 2.5 it takes 3 stars, and value ends at -0.5.
        /// </summary>
        public List<Star> GetRandomEraseStars(StarManagerBase manager)
        {
            if (eraseStars.Count == 0)
            {
                int iCol = manager.Random.RandomInt(manager.Matrix.Count);
                int iRow = manager.Random.RandomInt(manager.Matrix[iCol].Count);

                Queue<Vector2> queue = new Queue<Vector2>();
                // The vector holds the second index in x and the first index in y, and is read
                // back the same way below.
                queue.Enqueue(new Vector2(iRow, iCol));
                while (queue.Count > 0 && this.value > 0)
                {
                    Vector2 ij = queue.Dequeue();
                    int c = (int)ij.y;
                    int r = (int)ij.x;
                    if (!eraseStars.Contains(manager.Matrix[c][r]))
                    {
                        eraseStars.Add(manager.Matrix[c][r]);
                        value--;
                        Vector2[] points = manager.FindNearestTarget(manager.Matrix, c, r);
                        foreach (Vector2 p in points)
                        {
                            queue.Enqueue(p);
                        }
                    }
                }
            }
            return new List<Star>(eraseStars);
        }
    }

    public class RowErasePropItem : PropItem
    {
        private List<int> eraseRows = new List<int>();

        public RowErasePropItem(PropType t, float v)
            : base(t, v)
        {

        }

        /// <summary>
        /// Draws value row indexes independently, so the same row can come up twice. With a
        /// fractional value such as 2.5, the loop runs 3 times.
        /// </summary>
        public List<int> GetEraseRows(StarManagerBase manager)
        {
            if (eraseRows.Count == 0)
            {
                for (int i = 0; i < value; i++)
                {
                    eraseRows.Add(manager.Random.RandomInt(manager.Rows));
                }
            }
            return eraseRows;
        }
    }

    public class ColErasePropItem : PropItem
    {
        private List<int> eraseCols = new List<int>();

        public ColErasePropItem(PropType t, float v)
            : base(t, v)
        {

        }

        /// <summary>
        /// The column twin of GetEraseRows: value draws, picked once and then cached.
        /// </summary>
        public List<int> GetEraseCols(StarManagerBase manager)
        {
            if (eraseCols.Count == 0)
            {
                for (int i = 0; i < value; i++)
                {
                    eraseCols.Add(manager.Random.RandomInt(manager.Columns));
                }
            }
            return eraseCols;
        }
    }
}
