/*
 * A single cell on the board that keeps its color, an engine position in grid units and a state,
 * and slides down or left to a new cell over a fixed time. The manager drives it: the click
 * methods forward to the manager, and Update advances any move started by MoveDown or MoveLeft
 * until the star settles back to Waiting. Most other public methods only raise the matching event
 * for listeners, and state changes are reported through OnStateChange. Subclasses change how pops
 * are taken and whether a star may move.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class Star : UpdateAble
    {
        public enum StarColor
        {
            Rock = -2,
            None = -1,
            Red = 1,
            Violet = 2,
            Blue = 3,
            Green = 4,
            Yellow = 5,
        }

        public enum StarState
        {
            Waiting,
            MovingDown,
            MovingLeft,
            Dismiss,
        }

        public const float MoveTotalTime = 0.2f;
        private const int limit = 1000;
        /// <summary>
        /// A shared counter, so each star built in this process gets the next ID, starting at 0.
        /// </summary>
        private static int id;

        private int m_ID;

        private float m_PosX;
        private float m_PosY;
        /// <summary>
        /// Remaining distance and per-second speed of the current move; both are zeroed when the
        /// move ends.
        /// </summary>
        private float m_MovingTotalDistance;
        private float m_MovingSpeed;

        private StarColor m_Color;

        private StarState m_State;

        private StarGroup m_Group;

        protected StarManagerBase manager;

        public delegate void GroupEventHandler(bool open);
        private GroupEventHandler m_OnGroup;
        public event GroupEventHandler OnGroup
        {
            add { lock (this) { m_OnGroup += value; } }
            remove { m_OnGroup -= value; }
        }
        public delegate void DismissEventHandler(int score, float time);
        private DismissEventHandler m_OnDismiss;
        public event DismissEventHandler OnDismiss
        {
            add { lock (this) { m_OnDismiss += value; } }
            remove { m_OnDismiss -= value; }
        }
        public delegate void RemoveEventHandler();
        private RemoveEventHandler m_OnRemove;
        public event RemoveEventHandler OnRemove
        {
            add { lock (this) { m_OnRemove += value; } }
            remove { m_OnRemove -= value; }
        }
        public delegate void ResetEventHandler();
        private ResetEventHandler m_OnReset;
        public event ResetEventHandler OnReset
        {
	        add { lock(this) { m_OnReset += value; } }
	        remove { m_OnReset -= value; }
        }
        public delegate void OverTurnEventHandler();
        private OverTurnEventHandler m_OnOverTurn;
        public event OverTurnEventHandler OnOverTurn
        {
	        add { lock(this) { m_OnOverTurn += value; } }
	        remove { m_OnOverTurn -= value; }
        }
        public delegate void ChangeColorEventHandler(StarColor color);
        private ChangeColorEventHandler m_OnChangeColor;
        public event ChangeColorEventHandler OnChangeColor
        {
	        add { lock(this) { m_OnChangeColor += value; } }
	        remove { m_OnChangeColor -= value; }
        }
        public delegate void StateChangeEventHandler(Star star, StarState preState, StarState state);
        private StateChangeEventHandler m_OnStateChange;
        public event StateChangeEventHandler OnStateChange
        {
	        add { lock(this) { m_OnStateChange += value; } }
	        remove { m_OnStateChange -= value; }
        }
        public delegate void ClickEventHandler();
        private ClickEventHandler m_OnClick;
        public event ClickEventHandler OnClick
        {
        	add { lock(this) { m_OnClick += value; } }
        	remove { m_OnClick -= value; }
        }
        public Star(StarManagerBase manager,
            float posX, float posY, StarColor color)
        {
            this.m_ID = id++;

            this.manager = manager;
            this.m_PosX = posX;
            this.m_PosY = posY;

            this.m_Color = color;
        }
        #region Properties
        public int ID
        {
            get { return m_ID; }
        	private set { m_ID = value; }
        }
        public StarColor Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
        public float PosX
        {
            get { return m_PosX; }
            set { m_PosX = value; }
        }
        public float PosY
        {
            get { return m_PosY; }
            set { m_PosY = value; }
        }
        public int Column
        {
            get
            {
                // Adding 1e-3 before truncating keeps float drift from losing a cell, e.g. a PosX
                // of 2.9996 gives column 3, not 2.
                return (int)(m_PosX + 1e-3f);
            }
        }
        public int Row
        {
            get
            {
                // Rows count from the other end of the Y axis: with 10 rows, PosY 0 is row 9 and
                // PosY 9 is row 0. The same 1e-3 guards the truncation.
                return (int)(manager.Rows - 1 - m_PosY + 1e-3f);
            }
        }
        public StarState State
        {
            get { return m_State; }
        }
        public StarManagerBase Manager
        {
            get { return manager; }
        }
        public StarGroup Group
        {
            get { return m_Group; }
            set { m_Group = value; }
        }
        #endregion
        public override void Update()
        {
            switch (m_State)
            {
                case StarState.Waiting:
                    break;
                case StarState.MovingDown:
                    {
                        // Each frame moves speed × frame time. The last step snaps the remaining
                        // distance, so the star lands exactly and goes back to Waiting. Moving
                        // down raises PosY, which lowers Row.
                        float movingSpeed = m_MovingSpeed * Time.deltaTime;
                        if (m_MovingTotalDistance > movingSpeed)
                        {
                            m_PosY += movingSpeed;
                            m_MovingTotalDistance -= movingSpeed;
                        }
                        else
                        {
                            m_PosY += m_MovingTotalDistance;
                            m_MovingTotalDistance = 0;
                            m_MovingSpeed = 0;
                            SetState(StarState.Waiting);
                        }
                    }
                    break;
                case StarState.MovingLeft:
                    {
                        // Works like moving down, but the position shrinks along X.
                        float movingSpeed = m_MovingSpeed * Time.deltaTime;
                        if(m_MovingTotalDistance > movingSpeed)
                        {
                            m_PosX -= movingSpeed;
                            m_MovingTotalDistance -= movingSpeed;
                        }
                        else
                        {
                            m_PosX -= m_MovingTotalDistance;
                            m_MovingTotalDistance = 0;
                            m_MovingSpeed = 0;
                            SetState(StarState.Waiting);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        public virtual bool OnClickNormal()
        {
            return manager.OnClickNormal(this);
        }
        public void OnClickErase()
        {
            manager.OnClickErase(this);
        }
        public void OnClickChangeColor(StarColor starColor)
        {
            manager.OnClickChangeColor(this, starColor);
        }
        /// <summary>
        /// The base pop raises OnDismiss with score and time, then enters Dismiss and always
        /// reports success. Iced and rock stars override it to absorb pops.
        /// </summary>
        public virtual bool TryDismiss(int score, float time)
        {
            if (m_OnDismiss != null)
            {
                m_OnDismiss(score, time);
            }
            SetState(StarState.Dismiss);
            return true;
        }
        /// <summary>
        /// Raises OnRemove instead of OnDismiss, with no score or timing.
        /// </summary>
        public void RemoveImmediately()
        {
            if (m_OnRemove != null)
            {
                m_OnRemove();
            }
            SetState(StarState.Dismiss);
        }
        public void Reset()
        {
            if (m_OnReset != null)
            {
                m_OnReset();
            }
        }
        public void NotifyGroup(bool open)
        {
            if (m_OnGroup != null)
            {
                m_OnGroup(open);
            }
        }
        public void Overturn()
        {
            if (m_OnOverTurn != null)
            {
                m_OnOverTurn();
            }
        }
        public void ChangeColor(StarColor starColor)
        {
            // The color is stored before the event so that handlers read the new value.
            m_Color = starColor;
            if (m_OnChangeColor != null)
            {
                m_OnChangeColor(starColor);
            }
        }
        public void Click()
        {
            if (m_OnClick != null)
            {
                m_OnClick();
            }
        }
        public virtual bool CanMoveDown()
        {
            return true;
        }
        /// <summary>
        /// Speed is distance over MoveTotalTime, so every move lasts about 0.2 s; e.g. 2 cells
        /// gives 10 units per second. A distance of 1e-3 or less starts no move.
        /// </summary>
        public void MoveDown(float deltaY)
        {
            if (deltaY > 1e-3f)
            {
                m_MovingTotalDistance = deltaY;
                m_MovingSpeed = deltaY / MoveTotalTime;
                SetState(StarState.MovingDown);
            }
        }
        public void MoveLeft(float deltaX)
        {
            if (deltaX > 1e-3f)
            {
                m_MovingTotalDistance = deltaX;
                m_MovingSpeed = deltaX / MoveTotalTime;
                SetState(StarState.MovingLeft);
            }
        }
        private void SetState(StarState state)
        {
            // Setting the same state again raises nothing. Handlers get the star with its old and
            // new state before m_State changes.
            if (m_State != state)
            {
                if (m_OnStateChange != null)
                {
                    m_OnStateChange(this, m_State, state);
                }
                m_State = state;
            }
        }
        public float ScreenPosX
        {
            // The engine position is passed through the manager's conversion each time this is
            // read.
            get { return manager.EngineToScreenX(m_PosX); }
        }
        public float ScreenPosY
        {
            get { return manager.EngineToScreenY(m_PosY); }
        }

        /// <summary>
        /// Iced and rock stars override this to return false.
        /// </summary>
        public virtual bool CanRealign()
        {
            return true;
        }
    }
}
