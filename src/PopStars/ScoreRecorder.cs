/*
 * Keeps the running score and works out the points for a pop and for the final bonus.
 */
using Zenmera.UniExtends;

namespace Zenmera.PopStars
{
    public class ScoreRecorder
    {
        private int scorePoints = 0;
        public int ScorePoints { get { return scorePoints; } }
        public ScoreRecorder()
        {
            
        }
        public void Initiate(int score)
        {
            scorePoints = score;
        }

        /// <summary>
        /// Points for popping cnt stars at once. For example, 3 stars give 25.
        /// </summary>
        public static int GetScore(int cnt)
        {
            return 10 * cnt - 5;
        }

        public void Add(int score)
        {
            scorePoints += score;
        }

        /// <summary>
        /// The bonus is 2000 minus 20 times the square of the stars left, with a floor of 0. For
        /// example, 5 stars left give 1500, and 10 or more give 0.
        /// </summary>
        public int RecoredFinal(CompactArray<StarGroup> starGroups)
        {
            int remainStars = 0;
            starGroups.Foreach((group) =>
            {
                remainStars += group.AllStars.Length;
            });
            int subScore = System.Math.Max(0, -20 * (int)System.Math.Pow(remainStars, 2) + 2000);
            scorePoints += subScore;
            return subScore;
        }

        public void Clear()
        {
            scorePoints = 0;
        }
    }
}
