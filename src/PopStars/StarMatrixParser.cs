/*
 * Builds a grid of colour numbers from a level string. Clusters of one colour are placed first,
 * and every other cell is filled with a random colour. The grid starts with every cell set to -1,
 * meaning empty. Parse places each "color,count" cluster at a random empty cell and grows it with
 * AddConnected, then fills the remaining -1 cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class StarMatrixParser
    {
        private struct Condition
        {
            public int color;
            public int count;
        }

        private List<List<int>> starMatrix;
        /// <summary>
        /// The outer list has cols entries, and each holds rows cells.
        /// </summary>
        public StarMatrixParser(int rows, int cols) 
        {
            starMatrix = new List<List<int>>();
            for (int i = 0; i < cols; i++)
            {
                starMatrix.Add(new List<int>());
                for (int j = 0; j < rows; j++)
                {
                    starMatrix[i].Add(-1);
                }
            }
        }

        public List<List<int>> Matrix { get { return starMatrix; } }

        public void Parse(string s)
        {
            string[] cs = s.Split(';');
            List<Condition> conditions = new List<Condition>();
            foreach (string c in cs)
            {
                // Empty segments, such as one after a trailing ';', are skipped.
                if (!string.IsNullOrEmpty(c))
                {
                    string[] infos = c.Split(',');
                    Condition condition = new Condition();
                    condition.color = int.Parse(infos[0]);
                    condition.count = int.Parse(infos[1]);
                    conditions.Add(condition);
                }
            }

            // Seeded with the frame count, so two parses in the same frame pick the same cluster
            // positions.
            System.Random rnd = new System.Random(Time.frameCount);
            foreach (Condition condition in conditions)
            {
                int r = 0;
                int c = 0;
                int testCount = 0;
                // Tries up to 999 random cells to find an empty one. If none is found, that
                // cluster is dropped.
                do
                {
                    r = rnd.Next() % starMatrix.Count;
                    c = rnd.Next() % starMatrix[r].Count;
                    testCount++;
                }
                while (starMatrix[r][c] != -1 && testCount < 999);
                if (starMatrix[r][c] == -1)
                {
                    Star.StarColor color;
                    // A colour of 0 means any colour. Unity's integer Random.Range excludes its
                    // upper bound, so this draws from 1 to 5.
                    if (condition.color == 0)
                    {
                        color = (Star.StarColor)Random.Range(1, 6);
                    }
                    else
                    {
                        color = (Star.StarColor)condition.color;
                    }
                    AddConnected(ref starMatrix, color, condition.count, new Vector2(c, r));
                }
            }

            for (int i = 0; i < starMatrix.Count; i++)
            {
                for (int j = 0; j < starMatrix[i].Count; j++)
                {
                    if (starMatrix[i][j] == -1)
                    {
                        starMatrix[i][j] = Random.Range(1, 6);
                    }
                }
            }
        }

        /// <summary>
        /// Flood-fills breadth first from ij, where x is the inner index and y the outer index,
        /// colouring up to count empty cells. It stops early when no empty neighbour can be
        /// reached, so a cluster can come out smaller than asked.
        /// </summary>
        private void AddConnected(ref List<List<int>> star_matrix, Star.StarColor color, int count, Vector2 ij)
        {
            Queue<Vector2> queue = new Queue<Vector2>();
            queue.Enqueue(ij);
            while (queue.Count > 0 && count > 0)
            {
                Vector2 ij0 = queue.Dequeue();
                int r = (int)ij0.y;
                int c = (int)ij0.x;
                // Cells that are out of bounds or already coloured are skipped without using up
                // the count.
                if (r >= 0 && r < star_matrix.Count &&
                    c >= 0 && c < star_matrix[r].Count &&
                    star_matrix[r][c] == -1)
                {
                    star_matrix[r][c] = (int)color;
                    count--;
                    Vector2[] points = new Vector2[]{
                    new Vector2(c-1, r),
                    new Vector2(c+1, r),
                    new Vector2(c, r-1),
                    new Vector2(c, r+1),
                    };
                    foreach (Vector2 p in points)
                    {
                        queue.Enqueue(p);
                    }
                }
            }
        }
    }
}
