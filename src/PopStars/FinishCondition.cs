/*
 * Level goals that learn of game events and report whether they are met. FinishVerifier holds a
 * list of conditions and forwards each star dismissal, score change and extra-target event to
 * every one of them. Each condition acts only on the kinds it overrides and ignores the rest
 * through the empty base methods. Finish asks them all and is true only when the list is non-empty
 * and every condition passes.
 */
using System.Collections.Generic;

namespace Zenmera.PopStars
{
    /// <summary>
    /// The check methods do nothing by default, so a condition overrides only the events it counts.
    /// </summary>
    public abstract class AbstractFinishCondition
    {
        public virtual void CheckStarDismiss(Star star)
        {
        }
        public virtual void CheckScoreChanges(int score)
        {
        }
        public virtual void CheckExtraDismiss(StoryLevelConfigs.ExtraTargetType type)
        {
        }
        public abstract bool Verify();
    }

    /// <summary>
    /// Counts dismissed stars of one color; a target of 0 or less is met from the start.
    /// </summary>
    public class ColorFinishCondition : AbstractFinishCondition
    {
        private Star.StarColor m_StarColor;
        private int m_TargetCount;
        private int m_CurrentCount;
        public ColorFinishCondition(Star.StarColor color, int count)
        {
            m_StarColor = color;
            m_TargetCount = count;
        }

        public override bool Verify()
        {
            if (m_CurrentCount >= m_TargetCount)
            {
                return true;
            }
            return false;
        }
        public override void CheckStarDismiss(Star star)
        {
            // Null stars are skipped rather than counted.
            if (star != null && star.Color == m_StarColor)
            {
                m_CurrentCount++;
            }
        }
    }
    /// <summary>
    /// Counts extra-target events of one type, such as the Ice and Rock events raised by iced and
    /// rock stars.
    /// </summary>
    public class ExtraFinishCondition : AbstractFinishCondition
    {
        private StoryLevelConfigs.ExtraTargetType m_Type;
        private int m_TargetCount;
        private int m_CurrentCount;
        public ExtraFinishCondition(StoryLevelConfigs.ExtraTargetType type, int count)
        {
            m_Type = type;
            m_TargetCount = count;
        }

        public override bool Verify()
        {
            if (m_CurrentCount >= m_TargetCount)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// None never counts, even if a condition was built with that type.
        /// </summary>
        public override void CheckExtraDismiss(StoryLevelConfigs.ExtraTargetType type)
        {
            if (type != StoryLevelConfigs.ExtraTargetType.None 
                && type == m_Type)
            {
                m_CurrentCount++;
            }
        }
    }
    /// <summary>
    /// Compares the latest score passed in, not a running sum. With a target of 1000, a report of
    /// 1200 passes whatever the earlier reports were.
    /// </summary>
    public class ScoreFinishCondition : AbstractFinishCondition
    {
        private int m_TargetScore;
        private int m_CurrentScore;
        public ScoreFinishCondition(int score)
        {
            m_TargetScore = score;
        }
        public override bool Verify()
        {
            if (m_CurrentScore >= m_TargetScore)
            {
                return true;
            }
            return false;
        }
        public override void CheckScoreChanges(int score)
        {
            // The value is overwritten, so the score given must already be the total.
            m_CurrentScore = score;
        }
    }
    public class FinishVerifier
    {
        private List<AbstractFinishCondition> m_FinishConditions;
        public FinishVerifier(List<AbstractFinishCondition> finishConditions)
        {
            m_FinishConditions = finishConditions;
        }

        public bool Finish
        {
            get
            {
                // A null or empty list never finishes, so a level with no goals never ends through
                // this check.
                if (m_FinishConditions != null && m_FinishConditions.Count > 0)
                {
                    // Stops at the first condition that fails.
                    foreach (var finishCondition in m_FinishConditions)
                    {
                        if (!finishCondition.Verify())
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return false;
            }
        }
        public void CheckStarDismiss(Star star)
        {
            if (m_FinishConditions != null)
            {
                foreach (var finishCondition in m_FinishConditions)
                {
                    finishCondition.CheckStarDismiss(star);
                }
            }
        }
        public void CheckScoreChanges(int currentScore)
        {
            if (m_FinishConditions != null)
            {
                foreach (var finishCondition in m_FinishConditions)
                {
                    finishCondition.CheckScoreChanges(currentScore);
                }
            }
        }
        /// <summary>
        /// Each condition sees every type, and the matching is done inside the condition.
        /// </summary>
        public void ChectExtraDismiss(StoryLevelConfigs.ExtraTargetType type)
        {
            if (m_FinishConditions != null)
            {
                foreach (var finishCondition in m_FinishConditions)
                {
                    finishCondition.CheckExtraDismiss(type);
                }
            }
        }
    }
}
