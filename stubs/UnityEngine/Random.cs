// Stands in for the Unity engine API: Random, a seeded System.Random (seeded from the clock at start
// as Unity does; Engine.Reset sets seed 0).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int m_Seed = Environment.TickCount;
        private static System.Random m_Random = new System.Random(m_Seed);

        public static int seed
        {
            get { return m_Seed; }
            set
            {
                m_Seed = value;
                m_Random = new System.Random(value);
            }
        }

        public static float value { get { return (float)m_Random.NextDouble(); } }

        // max is exclusive.
        public static int Range(int min, int max)
        {
            return max > min ? min + m_Random.Next(max - min) : min;
        }

        // max is inclusive.
        public static float Range(float min, float max)
        {
            return min + (float)m_Random.NextDouble() * (max - min);
        }
    }
}
