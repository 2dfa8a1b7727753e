/*
 * Flips the board through the manager every overturnIterval seconds and keeps stars added later in
 * step with the flip. A second timer set one second shorter raises a warning first: with 10
 * seconds, NotifyOverturn fires at 9 and Overturn at 10, and then both timers restart together.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class GravityObfuscator : AbstractWildKid
    {
        Timer m_Timer;
        Timer m_SoundTimer;

        private bool m_Overturned;
        public GravityObfuscator(StarManagerBase manager, float overturnIterval)
            : base(manager, WildKidType.GravityObfuscator)
        {
            m_Timer = new Timer(overturnIterval);
            m_SoundTimer = new Timer(overturnIterval - 1f);
            // Subscribed once at construction. While the board is flipped, each new star is
            // overturned as it arrives.
            manager.OnAddStars += OnAddStars;
        }
        private void OnAddStars(Star[] stars)
        {
            foreach (Star star in stars)
            {
                if (m_Overturned)
                {
                    star.Overturn();
                }
            }
        }
        public override void Update()
        {
            m_Timer.Update();
            m_SoundTimer.Update();
            if (m_SoundTimer.IsReady())
            {
                manager.NotifyOverturn();
                m_SoundTimer.Reset();
            }
            if (m_Timer.IsReady())
            {
                manager.Overturn();
                m_Overturned = !m_Overturned;
                m_Timer.Reset();
                m_SoundTimer.Reset();
            }
        }
    }
}
