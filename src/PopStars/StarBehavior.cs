/*
 * Base record tying a behavior type to one grid cell. Match is true only for exactly that column
 * and row, so a behavior can be found by its position.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public abstract class StarBehavior
    {
        private BehaviorType m_Type;
        private int m_Column;
        private int m_Row;
        public StarBehavior(BehaviorType type, int column, int row)
        {
            m_Type = type;
            m_Column = column;
            m_Row = row;
        }
        public BehaviorType Type
        {
            get { return m_Type; }
        }
        public bool Match(int column, int row)
        {
            return m_Column == column && m_Row == row;
        }
    }
}
