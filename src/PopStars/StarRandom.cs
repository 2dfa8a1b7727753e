/*
 * Seeded pseudo-random generator whose sequence depends only on its seed. Every helper draws from
 * Random(), which advances the seed by one linear congruential step.
 */
using UnityEngine;
using System;

namespace Zenmera.PopStars
{
    class StarRandom
    {
        private int m_RandomSeed;
        public StarRandom()
        {

        }
        public int ResetRandomSeed()
        {
            // The seed mixes the millisecond part of the clock, 0 to 999, with this object's hash
            // code.
            this.SetRandomSeed(DateTime.Now.Millisecond + GetHashCode());
            return m_RandomSeed;
        }
        public void SetRandomSeed(int seed)
        {
            m_RandomSeed = seed;
        }
        public int GetRandomSeed()
        {
            return m_RandomSeed;
        }
        public float Random(float from, float to)
        {
            return this.Random() * (to - from) + from;
        }
        public float Random(float to)
        {
            return this.Random() * to;
        }
        public int RandomInt(int from, int to)
        {
            // Truncation gives a result from `from` up to to - 1; e.g. RandomInt(0, 3) with 0.7
            // gives 2.
            return (int)(Random() * (to - from)) + from;
        }
        public int RandomInt(int to)
        {
            return RandomInt(0, to);
        }
        public bool RandomBoolean()
        {
            return Random() < 0.5;
        }
        public bool RandomBoolean(float percent)
        {
            if (percent > 0)
            {
                return Random() < percent;
            }
            return false;
        }

        public float Random()
        {
            // The multiply wraps on int overflow in an unchecked context, which is the C# default.
            m_RandomSeed = 214013 * m_RandomSeed + 2531011;
            if (m_RandomSeed == int.MinValue)
            {
                m_RandomSeed++;
            }
            // Dividing by int.MinValue and dropping the sign gives a value from 0 to 1. A result
            // within 1e-7 of 1 is pulled back by a further random 0.1 to 0.5, which advances the
            // seed again and keeps the result below 1.
            float random = ((float)m_RandomSeed) / (float)int.MinValue;
            if (random < 0)
            {
                random = -random;
            }
            if (1 - random < 1e-7)
            {
                random -= Random(0.1f, 0.5f);
            }
            return random;
        }
    }
}
