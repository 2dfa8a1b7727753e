using UnityEngine;
using System.Collections.Generic;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Every lootInterval seconds marks the largest group (of targetColor, or of any colour for
    /// None) through NotifySpiderLoot. Its view, SpiderRobEffect, takes the percentage as the
    /// length of the theft in seconds, so the stars are taken off the board with SpiderLoot when
    /// that time is up, or on the first later frame the board accepts it.
    /// </summary>
    public class Spider : AbstractWildKid
    {
        Timer m_Timer;
        Timer m_LootTimer;

        private float m_Percentage;
        private Star.StarColor m_TargetColor;
        private List<Star> m_LootStars;

        public Spider(StarManagerBase manager, float lootInterval, float percentage, Star.StarColor targetColor)
            : base(manager, WildKidType.Spider)
        {
            m_Timer = new Timer(lootInterval);
            m_LootTimer = new Timer(percentage);
            m_Percentage = percentage;
            m_TargetColor = targetColor;
        }
        public override void Update()
        {
            if (m_LootStars != null)
            {
                m_LootTimer.Update();
                if (m_LootTimer.IsReady() && manager.SpiderLoot(m_LootStars))
                {
                    m_LootStars = null;
                    m_LootTimer.Reset();
                }
                return;
            }
            m_Timer.Update();
            if (m_Timer.IsReady())
            {
                List<Star> lootStars = manager.NotifySpiderLoot(m_Percentage, m_TargetColor);
                // An empty list means there was nothing to take; the next try is one interval
                // later.
                if (lootStars.Count > 0)
                {
                    m_LootStars = lootStars;
                }
                m_Timer.Reset();
            }
        }
    }
}
