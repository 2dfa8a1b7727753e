/*
 * Stopwatch driven by frame time. It is ready once the elapsed total reaches the limit and stays
 * ready until Reset sets it back to zero; a limit of 0 or less is ready at once.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class Timer : UpdateAble
    {
        private float m_Time;
        private float m_CurrentTime;
        public Timer(float time)
        {
        	m_Time = time;
        }
        public float CurrentTime
        {
            get { return m_CurrentTime; }
        }
        public override void Update ()
        {
        	m_CurrentTime += Time.deltaTime;
        }
        public void Reset()
        {
        	m_CurrentTime = 0;
        }
        public bool IsReady()
        {
        	return m_CurrentTime >= m_Time;
        }
    }
}
