/*
 * Moves a marker across the grid one cell at a time toward a target cell that the manager chooses,
 * then, after a one-second jump, asks the manager to recolor stars around it. The states cycle
 * Moving, Jump, Execute and back to Moving. Each switch goes through SetState, which can also
 * pause the cycle. Recolors come back as ColorUpdateTimer objects that Update ticks every frame
 * until each has fired once. Position and recolor changes are reported in screen coordinates
 * through events, with grid rows flipped the same way Star.Row flips them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zenmera.PopStars
{
    public class ColorKisser : AbstractWildKid
    {
        public enum State
        {
            Moving,
            Jump,
            Execute,
        }
        /// <summary>
        /// One second per grid step; it is also subtracted from the operate interval, so walking
        /// plus the one-second jump fill one full cycle.
        /// </summary>
        private const float PositionUpdateInterval = 1;
        private const float ColorKissInterval = 1;
        private const float ColorChangeDelaym = 0.1f;

        private Timer m_PositionTimer;
        private Timer m_SpeedTimer;
        private Timer m_OperateTimer;
        private int m_OperateInterval;
        
        private int m_OperateDistance;

        private int m_CurrentColumn;
        private int m_CurrentRow;

        private int m_TargetColumn;
        private int m_TargetRow;

        private Timer m_DelayTimer;

        State m_State;

        public delegate void StateChangeHandler(State preState, State state);
        private StateChangeHandler m_OnStateChange;
        public event StateChangeHandler OnStateChange
        {
            add
            {
                lock (this)
                {
                    m_OnStateChange += value;
                }
            }
            remove { m_OnStateChange -= value; }
        }
        public delegate void ChangeColorHandler(float x, float y);
        private ChangeColorHandler m_OnChangeColor;
        public event ChangeColorHandler OnChangeColor
        {
            add
            {
                lock (this)
                {
                    m_OnChangeColor += value;
                }
            }
            remove { m_OnChangeColor -= value; }
        }

        public delegate void ChangePositionHandler(float x, float y);
        private ChangePositionHandler m_OnChangePosition;
        public event ChangePositionHandler OnChangePosition
        {
            add
            {
                lock (this)
                {
                    m_OnChangePosition += value;
                }
            }
            remove { m_OnChangePosition -= value; }
        }

        List<ColorUpdateTimer> m_DealyedActions = new List<ColorUpdateTimer>();
        List<ColorUpdateTimer> m_DealyedActionsRemove = new List<ColorUpdateTimer>();

        public ColorKisser(StarManagerBase manager, 
            int operateInterval, int operateDistance)
            : base(manager, WildKidType.ColorKisser)
        {
            // With operateInterval 5 the walk lasts 4 seconds. The speed timer moves a step at 1,
            // 2 and 3 seconds. At 4 the position timer is also ready and wins, so the jump starts,
            // and Execute follows at 5.
            m_PositionTimer = new Timer(operateInterval - PositionUpdateInterval);
            m_SpeedTimer = new Timer(PositionUpdateInterval);
            m_OperateTimer = new Timer(ColorKissInterval);
            m_OperateInterval = operateInterval;
            m_OperateDistance = operateDistance;

            // The start cell is drawn from the manager's random generator, bounded by the grid's
            // column and row counts.
            m_CurrentColumn = manager.Random.RandomInt(manager.Columns);
            m_CurrentRow = manager.Random.RandomInt(manager.Rows);

            // -1 in both target fields means there is no target yet, so Update asks the manager
            // for one on the next frame that isn't paused.
            m_TargetColumn = -1;
            m_TargetRow = -1;

            m_State = State.Moving;
        }
        public override void Start()
        {
            manager.AddColorKisser(this);
        }
        public override void Update()
        {
            // Pending recolors fire here even while the state machine is paused by the delay
            // timer, because this loop runs before that check.
            foreach (var delayedAction in m_DealyedActions)
            {
                delayedAction.Update();
                if (delayedAction.IsOver)
                {
                    m_DealyedActionsRemove.Add(delayedAction);
                }
            }
            // Finished entries are gathered first and removed after the loop, because a List
            // cannot be changed while foreach walks it.
            foreach (var delayedActionRemove in m_DealyedActionsRemove)
            {
                m_DealyedActions.Remove(delayedActionRemove);
            }
            m_DealyedActionsRemove.Clear();

            // A zero-delay timer is ready at once, so a plain SetState costs no frame. A positive
            // delay skips the state logic until it runs out, and then the timer is dropped.
            if (m_DelayTimer != null)
            {
                m_DelayTimer.Update();
                if (!m_DelayTimer.IsReady())
                {
                    return;
                }
                m_DelayTimer = null;
            }
            if (m_TargetColumn == -1 && m_TargetRow == -1)
            {
                // The target fields go in by ref for the manager to fill. The current position is
                // announced here so listeners can place the marker before it first moves.
                manager.FindMaxGroupCenter(m_CurrentColumn, m_CurrentRow, ref m_TargetColumn, ref m_TargetRow, m_OperateInterval);
                UpdateColorKisserPos(m_CurrentColumn, m_CurrentRow);
            }
            switch (m_State)
            {
                case State.Moving:
                    Moving();
                    break;
                case State.Jump:
                    Jumping();
                    break;
                case State.Execute:
                    Execute();
                    break;
                default:
                    break;
            }
        }
        private void Jumping()
        {
            m_OperateTimer.Update();
            if (m_OperateTimer.IsReady())
            {
                // Resetting after the switch makes the next jump last a full ColorKissInterval
                // again.
                SetState(State.Execute);
                m_OperateTimer.Reset();
            }
        }
        private void Execute()
        {
            // The manager returns the recolors to run; they replace the pending list and fire from
            // Update over the following frames.
            m_DealyedActions = manager.ColorKisserOperate(this, m_CurrentColumn, m_CurrentRow, m_OperateDistance, ColorChangeDelaym);
            // When something was recolored, the target is cleared so a new one is sought, and
            // moving waits OperateDistance × ColorChangeDelaym seconds, e.g. 3 × 0.1 = 0.3 s. With
            // no recolor, the old target is kept and walking resumes at once.
            if (m_DealyedActions.Count > 0)
            {
                m_TargetColumn = -1;
                m_TargetRow = -1;
                SetState(State.Moving, m_OperateDistance * ColorChangeDelaym);
            }
            else
            {
                SetState(State.Moving);
            }
        }
        private void Moving()
        {
            m_PositionTimer.Update();
            m_SpeedTimer.Update();
            // The position timer is checked first, so when both timers are ready in the same
            // frame, the jump wins and no step is taken.
            if (m_PositionTimer.IsReady())
            {
                SetState(State.Jump);
                m_PositionTimer.Reset();
                m_SpeedTimer.Reset();
            }
            else if(m_SpeedTimer.IsReady())
            {
                // Half the time, while the column is not yet on target, the step is horizontal;
                // otherwise it is vertical, so the path zigzags. Once the column matches, every
                // step is vertical. When both coordinates are on target, nothing changes, but the
                // position is still announced again.
                if (manager.Random.RandomBoolean() && m_CurrentColumn != m_TargetColumn)
                {
                    if(m_CurrentColumn > m_TargetColumn)
                    {
                        m_CurrentColumn--;
                    }
                    else if(m_CurrentColumn < m_TargetColumn)
                    {
                        m_CurrentColumn++;
                    }
                }
                else
                {
                    if(m_CurrentRow > m_TargetRow)
                    {
                        m_CurrentRow--;
                    }
                    else if (m_CurrentRow < m_TargetRow)
                    {
                        m_CurrentRow++;
                    }
                }
                UpdateColorKisserPos(m_CurrentColumn, m_CurrentRow);
                m_SpeedTimer.Reset();
            }
        }
        protected void SetState(State state, float delay = 0)
        {
            // Every state change replaces the delay timer. Handlers see the old and new state
            // before m_State is updated.
            m_DelayTimer = new Timer(delay);
            if (m_OnStateChange != null)
            {
                m_OnStateChange(m_State, state);
            }
            m_State = state;
        }
        public void UpdateColorKisserPos(int currentColumn, int currentRow)
        {
            float posX = manager.EngineToScreenX(currentColumn);
            // The row becomes a Y value through Rows - 1 - row, e.g. 10 rows and row 0 gives 9,
            // which is the reverse of Star.Row.
            float posY = manager.EngineToScreenY(manager.Rows - 1 - currentRow);
            if (m_OnChangePosition != null)
            {
                m_OnChangePosition(posX, posY);
            }
        }
        public void ColorKisserChangeColor(int column, int row)
        {
            float posX = manager.EngineToScreenX(column);
            float posY = manager.EngineToScreenY(manager.Rows - 1 - row);
            if (m_OnChangeColor != null)
            {
                m_OnChangeColor(posX, posY);
            }
        }
    }
    /// <summary>
    /// One delayed recolor of a single star. It counts its delay down by frame time, then recolors
    /// the star once and tells its ColorKisser to raise OnChangeColor at that cell. After that,
    /// IsOver stays true and further Update calls do nothing.
    /// </summary>
    public class ColorUpdateTimer: UpdateAble
    {
        private Star m_Star;
        private ColorKisser m_SponsionColorKisser;
        private int m_Column;
        private int m_Row;
        private float m_Delay;
        private bool m_IsOver;

        /// <summary>
        /// Candidate colors are tried in this order, and the first acceptable one wins.
        /// </summary>
        private static Star.StarColor[] ColorsToChange = new Star.StarColor[]
        {
            Star.StarColor.Red, Star.StarColor.Violet, Star.StarColor.Yellow, Star.StarColor.Green, Star.StarColor.Blue
        };
        public ColorUpdateTimer(ColorKisser sponsionColorKisser, Star star, int column, int row, float delay)
        {
            m_SponsionColorKisser = sponsionColorKisser;
            m_Star = star;
            m_Column = column;
            m_Row = row;
            m_Delay = delay;
        }
        public override void Update()
        {
            if (!m_IsOver)
            {
                m_Delay -= Time.deltaTime;
                if (m_Delay <= 0)
                {
                    List<Star.StarColor> neighbors = m_Star.Manager.GetNeighborColor(m_Column, m_Row);
                    m_Star.ChangeColor(GetTargetColor(neighbors));
                    m_SponsionColorKisser.ColorKisserChangeColor(m_Column, m_Row);
                    m_IsOver = true;
                }
            }
        }
        /// <summary>
        /// Picks the first listed color that no neighbor has and the star doesn't already have;
        /// e.g. a Violet star with Red and Yellow neighbors gets Green. If all five are excluded,
        /// the star keeps its color.
        /// </summary>
        private Star.StarColor GetTargetColor(List<Star.StarColor> neighbors)
        {
            foreach(Star.StarColor color in ColorsToChange)
            {
                if (!neighbors.Contains(color) && m_Star.Color != color)
                {
                    return color;
                }
            }
            return m_Star.Color;
        }
        public bool IsOver
        {
            get { return m_IsOver; }
        }
    }
}
