/*
 * A set of stars kept in a list, with no duplicates. Row and colour are read from the first star,
 * so both throw on an empty group.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenmera.PopStars
{
    public class StarGroup
    {
        public StarGroup()
        {
            
        }
        private List<Star> stars = new List<Star>();

        public int Row
        {
            get
            {
                return stars[0].Row;
            }
        }

        public Star.StarColor color
        {
            get
            {
                return stars[0].Color;
            }
        }

        public int Count
        {
            get
            {
                return stars.Count;
            }
        }

        private static SortStar comparer = new SortStar();
        public void Arrange()
        {
            stars.Sort(comparer);
        }

        /// <summary>
        /// Compares Row values one by one, so it only means anything after both groups have been
        /// sorted with Arrange. It looks at Row only, not columns or colours.
        /// </summary>
        public bool Same(StarGroup oldGroup)
        {
            if (this.Row == oldGroup.Row && this.stars.Count == oldGroup.stars.Count)
            {
                int cnt = this.stars.Count;
                for (int i = 0; i < cnt; i++)
                {
                    if (this.stars[i].Row != oldGroup.stars[i].Row)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public void Clear()
        {
            stars.Clear();
        }

        /// <summary>
        /// Uses a linear Contains check, so each add costs time in proportion to the group's size.
        /// </summary>
        public void Add(Star star)
        {
            if (!stars.Contains(star))
                stars.Add(star);
        }

        public void Add(StarGroup group)
        {
            int cnt = group.stars.Count;
            for (int i = 0; i < cnt; i++)
            {
                Add(group.stars[i]);
            }
        }

        public Star Get(int i)
        {
            return stars[i];
        }

        /// <summary>
        /// Returns false at once if the group is empty or the colours differ, without scanning the
        /// list.
        /// </summary>
        public bool Contains(Star star)
        {
            if (stars.Count > 0 && color == star.Color)
            {
                int cnt = stars.Count;
                for (int i = 0; i < cnt; i++)
                {
                    if (stars[i] == star)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a new array on each read, so changing it does not change the group.
        /// </summary>
        public Star[] AllStars
        {
            get
            {
                return stars.ToArray();
            }
        }

        /// <summary>
        /// Orders stars by Row alone, rising, so stars in the same row keep no set order.
        /// </summary>
        class SortStar : IComparer<Star>
        {
            public SortStar() { }
            #region IComparer<Star> 成员

            public int Compare(Star x, Star y)
            {
                // Subtracting is fine for the small row numbers of a grid.
                return x.Row - y.Row;
            }

            #endregion
        }
    }
}
