/*
 * Runs a grid game in which stars of one color that touch along a row or column form groups, a
 * click on a group of two or more dismisses it, the stars above fall into the gaps and emptied
 * columns close toward column 0. PrepareStars builds starMatrix and the flat stars list from a
 * color matrix and two config strings, then Start arms the finish verifier, the score and the
 * groups, and Update drives a state machine from Waiting through MovingDown and MovingLeft back to
 * Waiting. Each SetState can start a freeze timer that holds the machine while animations play,
 * and the groups are rebuilt when a freeze ends in Waiting. The removal methods dismiss stars
 * through NotifyStarDismiss or RemoveImmediately and then call Compact, so the matrix and the flat
 * list agree before the fall. Events hand loads, added stars, scores, combos, loot, overturns and
 * the finish to listeners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Zenmera.UniExtends;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Owns the board and its per-frame update; derived classes can change group building, the
    /// finish test and whether a final score is counted through the virtual members.
    /// </summary>
    public class StarManagerBase : UpdateAble
    {
		/// <summary>
		/// Receives starMatrix itself, indexed [column][row], after cells of color None have been
		/// turned into null.
		/// </summary>
		public delegate void LoadStarsHandler(List<List<Star>> stars);
        public delegate void AddStarsHandler(Star[] stars);
		public delegate void AddColorKisserHandler(ColorKisser kisser);
        /// <summary>
        /// starCount is the number of stars sent TryDismiss at the end, and totalDelay the delay
        /// reached after the last of them.
        /// </summary>
        public delegate void FinishHandler(int starCount, float totalDelay);
		public delegate void OverTurnHandler();
		public delegate void SpiderLootHandler(List<Star> targets, float percentage);
		public delegate void ComboNotifyHandler(int number);
		public delegate void ScoreNotifyHandler(int score);
        /// <summary>
        /// MovingDown and MovingLeft each last for a single Update call; the wait that follows
        /// comes from the freeze timer set together with the next state.
        /// </summary>
        public enum State
        {
            Unknown,
            Waiting,
            MovingDown,
            MovingLeft,
            Finished
        }
        /// <summary>
        /// Flat list of the live stars, meant to hold the same stars as the non-null cells of
        /// starMatrix; Compact drops dismissed stars from both, and SetupGroups empties it while
        /// building groups and then swaps in a copy.
        /// </summary>
        protected CompactArray<Star> stars = new CompactArray<Star>();
        protected int gridRows;
        protected int gridColumns;
        protected float gridSize;
        private float baseScreenX;
        private float baseScreenY;
        private float endGridBaseScreenX;
        private float endGridBaseScreenY;
        /// <summary>
        /// Rebuilt by SetupGroups; each star's Group points at an entry here, and the final score,
        /// FindMaxGroupCenter and NotifySpiderLoot read it.
        /// </summary>
        private CompactArray<StarGroup> currentStarGroups = new CompactArray<StarGroup>();     //for caching    
        /// <summary>
        /// Indexed [column][row]; row index 0 is where MovingDown packs stars and has the lowest
        /// screen Y, and its engine Y is gridRows - 1.
        /// </summary>
        protected List<List<Star>> starMatrix;
        private ScoreRecorder scoreRecorder;
        private TipsNotifier tipsNotifier;
        private PropItemExecutor currentPropExecutor;
        private FinishVerifier finishVerifier;
        private CompactArray<ScoreNotifier> scoreNotifier = new CompactArray<ScoreNotifier>();
        /// <summary>
        /// A removal is flagged as combo, and OnNotifyCombo raised, only from six on; what is
        /// counted (group size, erased cells, given indexes or dismissed stars) depends on the
        /// caller.
        /// </summary>
        private const int NotifyComboMinimum = 6;
        protected State state = State.Unknown;
        public const float ComboFlyTime = 1f;
        /// <summary>
        /// Replaced by every SetState; while it runs, Update still ticks notifiers, wild kids and
        /// stars, but the state machine waits.
        /// </summary>
        private Timer freezingTimer;
        private List<AbstractWildKid> wildKids = new List<AbstractWildKid>();
        /// <summary>
        /// Its seed is reset on each Start; Realign draws its swap indexes from it.
        /// </summary>
        private StarRandom starRandom = new StarRandom();
        public event LoadStarsHandler OnLoadStars;
        public event AddStarsHandler OnAddStars;
		public event AddColorKisserHandler OnAddColorKisser;
		public event FinishHandler OnFinish;
		public event OverTurnHandler OnOverTurn;
		public event SpiderLootHandler OnSpiderLoot;
        public event ComboNotifyHandler OnNotifyCombo;
        public event ScoreNotifyHandler OnScoreNotify;
        public float BlockSize
        {
            get { return gridSize; }
        }
		public int Rows
		{
			get { return gridRows; }
		}
		public int Columns
		{
			get { return gridColumns; }
		}
        internal CompactArray<StarGroup> StarGroups
        {
            get { return currentStarGroups; }
        }
        internal CompactArray<ScoreNotifier> ScoreNotifiers
        {
            get { return scoreNotifier; }
        }
        internal FinishVerifier FinishVerifier
        {
            get { return finishVerifier; }
        }
        internal StarRandom Random
        {
            get { return starRandom; }
        }
        /// <summary>
        /// Returns the live matrix, so changes made through it change the board.
        /// </summary>
        public List<List<Star>> Matrix
        {
            get
            {
                return starMatrix;
            }
        }
        public StarManagerBase(float p_size, int p_rows, int p_cols, float p_baseScreenX, float p_baseScreenY)
        {
            gridSize = p_size;
            gridRows = p_rows;
            gridColumns = p_cols;
            baseScreenX = p_baseScreenX;
            baseScreenY = p_baseScreenY;
            // Screen coordinates of the cell centre in the last column and in row index 0; for
            // example base X 100, size 50 and 8 columns give 450.
            endGridBaseScreenX = p_baseScreenX + gridSize * (gridColumns - 1);
            endGridBaseScreenY = p_baseScreenY - gridSize * (gridRows - 1);
            scoreRecorder = new ScoreRecorder();
            tipsNotifier = new TipsNotifier(this);
        }

        /// <summary>
        /// Builds the board for a level. Both config strings are lists of entries split by ';'
        /// whose fields are split by ','; field 0 is a type id and the rest are parsed per type, so
        /// a malformed number throws from int.Parse or float.Parse. starColorMatrix must hold at
        /// least gridColumns lists of at least gridRows values, read as [column][index]. Update
        /// does nothing while the state is Unknown, so Start must follow.
        /// </summary>
        public void PrepareStars(List<List<int>> starColorMatrix, string propStarsCfg, string propWildKidsCfg)
        {
            wildKids.Clear();
            if (!string.IsNullOrEmpty(propWildKidsCfg))
            {
                // A spider entry carries a type id, two float values and an optional fourth field
                // with a color; with only three fields targetColor stays None.
                string[] wildKidArray = propWildKidsCfg.Split(';');
                foreach (string wildKidStr in wildKidArray)
                {
                    string[] wildKidData = wildKidStr.Split(',');
                    // Type ids without a case fall into default and are skipped.
                    WildKidType wildKidType = (WildKidType)int.Parse(wildKidData[0]);
                    switch (wildKidType)
                    {
                        case WildKidType.GravityObfuscator:
                            wildKids.Add(new GravityObfuscator(this, float.Parse(wildKidData[1])));
                            break;
                        case WildKidType.Spider:
                            Star.StarColor targetColor = Star.StarColor.None;
                            if (wildKidData.Length > 3)
                            {
                                targetColor = (Star.StarColor)int.Parse(wildKidData[3]);
                            }

                            wildKids.Add(new Spider(this, float.Parse(wildKidData[1]), float.Parse(wildKidData[2]), targetColor));
                            break;
						case WildKidType.ColorKisser:
							wildKids.Add(new ColorKisser(this, int.Parse(wildKidData[1]), int.Parse(wildKidData[2])));
							break;
                        default:
                            break;
                    }
                }
            }
            // Behaviors decide which cells become special stars; Match is asked with the column
            // and the index into starColorMatrix.
            List<StarBehavior> propBehaviors = new List<StarBehavior>();
            if (!string.IsNullOrEmpty(propStarsCfg))
            {
                string[] behaviorArray = propStarsCfg.Split(';');
                foreach (string behaviorStr in behaviorArray)
                {
                    string[] behaviorData = behaviorStr.Split(',');
                    BehaviorType behaviorType = (BehaviorType)(int.Parse(behaviorData[0]));
                    switch (behaviorType)
                    {
                        case BehaviorType.Iced:
                            {
                                StarBehavior starBehavior = new IcedBehavior(int.Parse(behaviorData[1]), int.Parse(behaviorData[2]));
                                propBehaviors.Add(starBehavior);
                            }
                            break;
                        case BehaviorType.Rock:
                            {
                                StarBehavior starBehavior = new RockBehavior(int.Parse(behaviorData[1]), int.Parse(behaviorData[2]), int.Parse(behaviorData[3]));
                                propBehaviors.Add(starBehavior);
                            }
                            break;
                        case BehaviorType.Poision:
                            {
                                StarBehavior starBehavior = new PoisionBehavior(int.Parse(behaviorData[1]), int.Parse(behaviorData[2]));
                                propBehaviors.Add(starBehavior);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            stars.Clear();
            // The outer list is rebuilt on each call; the capacities only reserve room, every list
            // starts empty.
            starMatrix = new List<List<Star>>(gridColumns);
            for (int i = 0; i < gridColumns; i++)
            {
                starMatrix.Add(new List<Star>(gridRows));
                for (int j = 0; j < gridRows; j++)
                {
                    Star star = null;
                    // Every behavior is tested, so when several match one cell the last one in
                    // config order decides the star type.
                    foreach (var propBehavior in propBehaviors)
                    {
                        if (propBehavior.Match(i, j))
                        {
                            switch (propBehavior.Type)
                            {
                                case BehaviorType.Iced:
                                    // The third argument is gridRows - 1 - j, the same value
                                    // Overturn writes to PosY for a star at row index j; with 10
                                    // rows, index 0 gets 9.
                                    star = new IcedStar(this, i, gridRows - 1 - j, (Star.StarColor)starColorMatrix[i][j]);
                                    break;
                                case BehaviorType.Rock:
                                    // A rock star is built without a color from starColorMatrix.
                                    star = new RockStar(this, i, gridRows - 1 - j, ((RockBehavior)propBehavior).unrockTimes);
                                    break;
                                case BehaviorType.Poision:
                                    star = new PoisionStar(this, i, gridRows - 1 - j, (Star.StarColor)starColorMatrix[i][j]);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // Cells that no behavior matched, or whose behavior type has no case, become
                    // plain stars.
                    if (star == null)
                    {
                        star = new Star(this, i, gridRows - 1 - j, (Star.StarColor)starColorMatrix[i][j]);
                    }
                    starMatrix[i].Add(star);
                    stars.Add(star);
                }
            }
            // Color None marks an empty cell: its star is taken out of the flat list and the cell
            // set to null, so grouping and movement see a gap there.
            for (int i = 0; i < gridColumns; i++)
            {
                for (int j = 0; j < gridRows; j++)
                {
                    Star star = starMatrix[i][j];
					if(star.Color == Star.StarColor.None)
					{
						stars.Remove(star);
						starMatrix[i][j] = null;
					}
                }
            }
            if (OnLoadStars != null)
            {
                OnLoadStars(starMatrix);
            }
        }
        /// <summary>
        /// Order matters: the finish verifier must exist before NotifyScore, which calls it, and
        /// SetupGroups needs the matrix built by PrepareStars. conditions may be null and is passed
        /// on as is.
        /// </summary>
        public void Start(int propScore, List<AbstractFinishCondition> conditions = null)
        {
            // A new verifier on each Start, so finish progress from earlier play is not carried
            // over.
            finishVerifier = new FinishVerifier(conditions);
            starRandom.ResetRandomSeed();
            scoreRecorder.Initiate(propScore);
            SetupGroups();
			foreach(var wildKid in wildKids)
			{
				wildKid.Start();
			}
            // Entering Waiting also resets the tips notifier's time.
            SetState(State.Waiting);
            NotifyScore(propScore);
        }
        /// <summary>
        /// A null prop is ignored; otherwise the executor runs at once and is kept in
        /// currentPropExecutor.
        /// </summary>
        public void UsePropItem(PropItem prop)
        {
            if (prop != null) {
                currentPropExecutor = new PropItemExecutor(this, prop);
                currentPropExecutor.Execute();
            }
        }
        /// <summary>
        /// Returns to the Unknown state, so Update does nothing until Start runs again; each star
        /// and wild kid is reset before its list is cleared. starMatrix is emptied rather than set
        /// to null, so Matrix then returns an empty list.
        /// </summary>
        public void Reset()
        {
            state = State.Unknown;
            scoreRecorder.Clear();
            tipsNotifier.Clear();
            scoreNotifier.Clear();
            freezingTimer = null;
            stars.Foreach((Star a) => { a.Reset(); });
            stars.Clear();
            currentStarGroups.Clear();
            if (starMatrix != null) {
                starMatrix.Clear();
            }
            wildKids.ForEach((AbstractWildKid a) => { a.Reset(); });
            wildKids.Clear();
        }
        /// <summary>
        /// Notifiers, wild kids and stars are ticked first on every frame, even during a freeze;
        /// only then does the freeze check decide whether the state machine may advance.
        /// </summary>
        public override void Update()
        {
            if (state == State.Finished || state == State.Unknown)
            {
                return;
            }
            // Finished notifiers are set to null inside the loop and dropped by Compact
            // afterwards, so indexes stay valid while looping.
            for (int i = 0; i < scoreNotifier.Count; i++)
            {
                scoreNotifier[i].Update();
                if (scoreNotifier[i].IsNotified())
                {
                    scoreNotifier.SetNull(i);
                }
            }
            scoreNotifier.Compact();
            wildKids.ForEach((AbstractWildKid a) => { a.Update(); });
            stars.Foreach((Star a) => { a.Update(); });
            // When a freeze ends in Waiting, CheckIfFreezing rebuilds the groups and returns
            // false, so the Waiting branch still runs in that frame.
            if (CheckIfFreezing())
            {
                return;
            }
            switch (state)
            {
                case State.Waiting:
                    tipsNotifier.Update();
                    // The finish test runs only in Waiting and outside a freeze, so a finish
                    // reached during a fall waits until the stars settle.
                    if (CheckIfFinish())
                    {
                        SetState(State.Finished);
                        HandleFinalFinish();
                    }
                    break;
                // MovingDown and MovingLeft each run once and set the next state with a freeze of
                // Star.MoveTotalTime, so a full fall passes through two freezes before Waiting.
                case State.MovingDown:
                    MovingDown();
                    break;
                case State.MovingLeft:
                    MovingLeft();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Runs once, right after the state becomes Finished. With final scoring, the final score
        /// is recorded from the current groups, then every remaining star is dismissed with score 0
        /// and a growing delay from 0.8 seconds. Example with 12 stars: the first ten start at 0.8,
        /// 0.95 and so on up to 2.15, the next two at 2.3 and 2.35, and OnFinish gets 12 and 2.4.
        /// Without final scoring it gets 0 and 0.8.
        /// </summary>
        private void HandleFinalFinish()
        {
            int totalCount = 0;
            float delay = 0.8f;
            if (ShouldCaculateFinalScore())
            {
                scoreRecorder.RecoredFinal(currentStarGroups);
                NotifyScore(scoreRecorder.ScorePoints);
                // Null entries are skipped and not counted.
                stars.Foreach(a =>
                {
                    if (a != null)
                    {
                        a.TryDismiss(0, delay);
                        if (totalCount >= 10)
                        {
                            delay += 0.05f;
                        }
                        else
                        {
                            delay += 0.15f;
                        }
                        totalCount++;
                    }
                });
                Compact();
            }
            if (OnFinish != null)
            {
                OnFinish(totalCount, delay);
            }
        }
        /// <summary>
        /// Subclasses return false to skip the final score and the closing dismissals; OnFinish is
        /// still raised.
        /// </summary>
        protected virtual bool ShouldCaculateFinalScore()
        {
            return true;
        }
        /// <summary>
        /// Reads the verifier's flag, which NotifyScore and NotifyStarDismiss feed.
        /// </summary>
        protected virtual bool CheckIfFinish()
        {
            return finishVerifier.Finish;
        }
        /// <summary>
        /// Returns true while the timer runs. In the frame where it runs out, true is still
        /// returned unless the state is Waiting; then the groups are rebuilt, the timer dropped and
        /// false returned. A timer already ready on entry gives false without a rebuild.
        /// </summary>
        private bool CheckIfFreezing()
        {
            if (freezingTimer != null && !freezingTimer.IsReady())
            {
                freezingTimer.Update();
                if (freezingTimer.IsReady() && state == State.Waiting)
                {
                    SetupGroups();
                    freezingTimer = null;
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same test as CheckIfFreezing without ticking the timer; CanOperate uses it to refuse
        /// input during animations.
        /// </summary>
        protected bool IsFreezing()
        {
            return freezingTimer != null && !freezingTimer.IsReady();
        }
        /// <summary>
        /// There is one timer, so a new freeze replaces any running one and the latest SetState
        /// wins.
        /// </summary>
        private void StarFreezing(float second)
        {
            freezingTimer = new Timer(second);
        }
        /// <summary>
        /// Closes gaps in each column toward index 0. A star that cannot move down resets the gap
        /// count, so it stays put and the stars above only fall onto it. Example column [null, A,
        /// null, B]: A moves down 1 to index 0, the freed cell and the null make the count 2, and B
        /// moves down 2 to index 1.
        /// </summary>
        private void MovingDown()
        {
            for (int i = 0; i < starMatrix.Count; i++)
            {
                int movedStars = 0;
                for (int j = 0; j < starMatrix[i].Count; j++)
                {
                    if (starMatrix[i][j] == null)
                    {
                        movedStars++;
                        continue;
                    }
                    if (!starMatrix[i][j].CanMoveDown())
                    {
                        movedStars = 0;
                        continue;
                    }
                    // The count is not lowered after a move: the star fills one gap but leaves its
                    // own cell empty.
                    if (movedStars > 0)
                    {
                        starMatrix[i][j - movedStars] = starMatrix[i][j];
                        starMatrix[i][j] = null;
                        if (starMatrix[i][j - movedStars] != null)
                        {
                            starMatrix[i][j - movedStars].MoveDown(movedStars);
                        }
                    }
                }
            }
            SetState(State.MovingLeft, Star.MoveTotalTime);
        }
        /// <summary>
        /// Shifts each non-empty column left by the number of empty columns before it. Example [X,
        /// empty, Y]: Y's cells move to column 1 and each of its stars gets MoveLeft(1). Nothing
        /// blocks this shift, and it expects each column to have as many cells as the one it moves
        /// into.
        /// </summary>
        private void MovingLeft()
        {
            int movedCols = 0;
            for (int i = 0; i < starMatrix.Count; i++)
            {
                bool isCurrentEmpty = IsColEmpty(starMatrix[i]);
                if (isCurrentEmpty)
                {
                    movedCols++;
                    continue;
                }
                if (movedCols > 0)
                {
                    // Every cell, nulls included, is copied and the source column is left all
                    // null.
                    for (int j = 0; j < starMatrix[i].Count; j++)
                    {
                        starMatrix[i - movedCols][j] = starMatrix[i][j];
                        starMatrix[i][j] = null;
                        if (starMatrix[i - movedCols][j] != null)
                        {
                            starMatrix[i - movedCols][j].MoveLeft(movedCols);
                        }
                    }
                }
            }
            // The freeze for Waiting ends in CheckIfFreezing, which rebuilds the groups for the
            // new layout.
            SetState(State.Waiting, Star.MoveTotalTime);
        }
        /// <summary>
        /// True when every cell is null, and also for a column with no cells.
        /// </summary>
        private bool IsColEmpty(List<Star> col)
        {
            bool result = true;
            col.ForEach(a => { if (a != null) result = false; });
            return result;
        }
        /// <summary>
        /// Dismissed stars leave both structures: their matrix cells become null and they are taken
        /// out of the flat list. The removal methods call this before setting MovingDown, which
        /// treats only null cells as gaps.
        /// </summary>
        private void Compact()
        {
            for (int i = 0; i < starMatrix.Count; i++)
            {
                for (int j = 0; j < starMatrix[i].Count; j++)
                {
                    if (starMatrix[i][j] != null && starMatrix[i][j].State == Star.StarState.Dismiss)
                    {
                        starMatrix[i][j] = null;
                    }
                }
            }
            for (int i = 0; i < stars.Count; i++ )
            {
                if (stars[i].State == Star.StarState.Dismiss)
                {
                    stars.SetNull(i);
                }
            }
            stars.Compact();
        }
        /// <summary>
        /// Builds the groups by taking stars out of the flat list. Each group takes the last
        /// remaining star and everything connected to it, until no star is left, so a lone star is
        /// a group of one. The list is then restored from a copy, because AddConnected takes stars
        /// out of it.
        /// </summary>
        protected virtual void SetupGroups()
        {
            Debug.Log("setup groups, remaining stars: " + stars.Count);
            #region // cache the stars for future use
            currentStarGroups.Clear();
            CompactArray<Star> tempStars = new CompactArray<Star>();
            tempStars.Copy(stars);
            #endregion
            #region // set up group
            // Each pass removes at least stars.Last, which is still in the list, so the loop
            // always ends.
            while (stars.Count > 0)
            {
                Star starToSearch = stars.Last;
                StarGroup currentGroup = new StarGroup();
                AddConnected(ref currentGroup, starToSearch);
                currentStarGroups.Add(currentGroup);
            }
            // Drops any null entries left in the group list.
            currentStarGroups.Compact();
            #endregion
            #region // restore the original stars
            stars = tempStars;
            stars.Foreach(a => { a.NotifyGroup(false); });
            #endregion
        }
        /// <summary>
        /// Looks for the largest group that has a star at exactly Manhattan distance p_distance
        /// from (p_col, p_row) and writes that star's column and row to the outputs. A later group
        /// replaces the current one only when strictly larger, so ties keep the earlier group, and
        /// within a group the first matching star is used. The outputs come from starCenter, which
        /// is set only when some group has a star at that distance.
        /// </summary>
        public void FindMaxGroupCenter(int p_col, int p_row, ref int centerCol, ref int centerRow, int p_distance)
        {
            StarGroup maxGrp = null;
            Star starCenter = null;
            currentStarGroups.Foreach(
                (StarGroup grp) =>
                {
                    if (maxGrp == null || maxGrp.Count < grp.Count)
                    {
                        foreach (Star star in grp.AllStars)
                        {
                            // Example: from column 2, row 3 with distance 1, only stars at (1, 3),
                            // (3, 3), (2, 2) or (2, 4) qualify.
                            if (Math.Abs(p_col - star.Column) + Math.Abs(p_row - star.Row) == p_distance)
                            {
                                maxGrp = grp;
                                starCenter = star;
                                break;
                            }
                        }
                    }
                }
            );
            centerCol = starCenter.Column;
            centerRow = starCenter.Row;
        }
        /// <summary>
        /// Every call starts a new freeze of freezeTime seconds, 0 by default, before the state
        /// changes.
        /// </summary>
        protected void SetState(State p_state, float freezeTime = 0f)
        {
            StarFreezing(freezeTime);
            state = p_state;
            switch (state)
            {
                case State.Waiting:
                    tipsNotifier.ResetTipsNotifyTime();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Depth-first fill from p_star over orthogonal neighbors of the same color. Removing a
        /// star from the flat list marks it visited: if Remove fails, the star is already grouped
        /// or not in the list, and the call stops. A Rock star adds no neighbors and no other color
        /// equals Rock, so each rock ends in a group of its own. Recursion depth can reach the size
        /// of the group.
        /// </summary>
        private void AddConnected(ref StarGroup p_group, Star p_star)
        {
            if (!stars.Remove(p_star))
            {
                return;
            }
            p_group.Add(p_star);
            p_star.Group = p_group;
            Vector2[] nearestTargets = FindNearestTarget(starMatrix, p_star.Column, p_star.Row);
            foreach (Vector2 pos in nearestTargets)
            {
                // Positions come back with x as the row and y as the column.
                int col = (int)pos.y, row = (int)pos.x;
                Star currentStar = starMatrix[col][row];
                if (p_star.Color != Star.StarColor.Rock && p_star.Color == currentStar.Color)
                {
                    AddConnected(ref p_group, currentStar);
                }
            }
        }
        /// <summary>
        /// Scratch lists shared by FindNearestTarget and FindNearestTarget2; both clear them on
        /// entry.
        /// </summary>
        List<Vector2> findTargetsTemp = new List<Vector2>();
        List<Vector2> findTargets = new List<Vector2>();
        /// <summary>
        /// Returns the in-bounds, non-null orthogonal neighbors of (p_col, p_row) as Vector2 with x
        /// = row and y = column, in the order row - 1, row + 1, column - 1, column + 1. ToArray
        /// gives the caller its own array, so recursive callers keep iterating a result while
        /// nested calls reuse the scratch lists. Example: cell (0, 0) with both neighbors filled
        /// yields (1, 0) and (0, 1) as (row, column).
        /// </summary>
        public Vector2[] FindNearestTarget(List<List<Star>> p_starMatrix, int p_col, int p_row)
        {
            findTargetsTemp.Clear();
            findTargetsTemp.Add(new Vector2(p_row - 1, p_col));
            findTargetsTemp.Add(new Vector2(p_row + 1, p_col));
            findTargetsTemp.Add(new Vector2(p_row, p_col - 1));
            findTargetsTemp.Add(new Vector2(p_row, p_col + 1));
            
            findTargets.Clear();
            foreach (Vector2 pos in findTargetsTemp)
            {
                int col = (int)pos.y, row = (int)pos.x;
                if (col >= 0 && col < p_starMatrix.Count && row >= 0 && row < p_starMatrix[col].Count
                    && p_starMatrix[col][row] != null)
                {
                    findTargets.Add(pos);
                }
            }
            return findTargets.ToArray();
        }
        /// <summary>
        /// Like FindNearestTarget but over the 3x3 block centred on the cell: the cell itself
        /// first, then the orthogonal and the diagonal neighbors, up to nine positions.
        /// </summary>
        private Vector2[] FindNearestTarget2(List<List<Star>> p_starMatrix, int p_col, int p_row)
        {
            findTargetsTemp.Clear();
            findTargetsTemp.Add(new Vector2(p_row, p_col));
            findTargetsTemp.Add(new Vector2(p_row - 1, p_col));
            findTargetsTemp.Add(new Vector2(p_row + 1, p_col));
            findTargetsTemp.Add(new Vector2(p_row, p_col - 1));
            findTargetsTemp.Add(new Vector2(p_row, p_col + 1));
            findTargetsTemp.Add(new Vector2(p_row + 1, p_col - 1));
            findTargetsTemp.Add(new Vector2(p_row - 1, p_col - 1));
            findTargetsTemp.Add(new Vector2(p_row + 1, p_col + 1));
            findTargetsTemp.Add(new Vector2(p_row - 1, p_col + 1));

            findTargets.Clear();
            foreach (Vector2 pos in findTargetsTemp)
            {
                int col = (int)pos.y, row = (int)pos.x;
                if (col >= 0 && col < p_starMatrix.Count && row >= 0 && row < p_starMatrix[col].Count
                    && p_starMatrix[col][row] != null)
                {
                    findTargets.Add(pos);
                }
            }
            return findTargets.ToArray();
        }
        /// <summary>
        /// A click on a star whose group has at least two stars removes it outward from that star;
        /// a single star, a star without a group, or input outside Waiting or during a freeze
        /// returns false and changes nothing. The combo flag follows the group size, while
        /// NotifyCombo gets the number actually dismissed, which also counts rock neighbors
        /// reached.
        /// </summary>
        public virtual bool OnClickNormal(Star clickedStar)
        {
            if (CanOperate())
            {
                StarGroup targetGroup = clickedStar.Group;
                if (targetGroup != null && targetGroup.AllStars.Length > 1)
                {
                    int removedCount = 0;
                    // Visited marks, indexed [column, row], twice the grid size in each dimension.
                    bool[,] checkMap = new bool[gridColumns * 2, gridRows * 2];
                    float totalDelay = RecursivelyRemove(checkMap, clickedStar.Column, clickedStar.Row, targetGroup.AllStars.Length >= NotifyComboMinimum, ref removedCount);
                    NotifyCombo(removedCount);
                    Compact();
                    // The freeze equals the largest delay RecursivelyRemove returned, which is at
                    // least the latest dismissal delay.
                    SetState(State.MovingDown, totalDelay);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Depth-first removal from (col, row). Each cell is handled once through p_checkMap: its
        /// star is dismissed with the current delay, then the walk enters same-colored and rock
        /// neighbors at 0.1 seconds more. Returns the largest delay seen, including the probes of
        /// cells already visited. Example: a straight chain of three gets delays 0, 0.1 and 0.2,
        /// and the last star's probe of its visited neighbor at 0.3 makes the call return 0.3.
        /// Delays follow the walk order, not the shortest distance.
        /// </summary>
        private float RecursivelyRemove(bool[,] p_checkMap, int col, int row, bool combo, ref int removedCount, float p_delay = 0)
        {
            Star currentStar = starMatrix[col][row];
            if (!p_checkMap[col, row])
            {
                p_checkMap[col, row] = true;
                // removedCount + 1 is this star's place in the removal sequence and picks its
                // score from ScoreRecorder.GetScore; the count rises only when the dismissal
                // succeeds.
                if(NotifyStarDismiss(currentStar, ScoreRecorder.GetScore(removedCount + 1), combo, p_delay))
                {
                    removedCount++;
                }
                Vector2[] nearestPos = FindNearestTarget(starMatrix, col, row);
                float maxDelay = p_delay;
                foreach (Vector2 pos in nearestPos)
                {
                    int currentCol = (int)pos.y, currentRow = (int)pos.x;
                    Star nearStar = starMatrix[currentCol][currentRow];
                    // A rock is dismissed when reached, but its neighbors are never entered from
                    // it.
                    if (currentStar.Color != Star.StarColor.Rock)
                    {
                        if (currentStar.Color == nearStar.Color || nearStar.Color == Star.StarColor.Rock)
                        {
                            float currentDelay = RecursivelyRemove(p_checkMap, currentCol, currentRow, combo, ref removedCount, p_delay + 0.1f);
                            if (currentDelay > maxDelay)
                            {
                                maxDelay = currentDelay;
                            }

                        }
                    }
                }
                return maxDelay;
            }
            return p_delay;
        }
        /// <summary>
        /// Erases the 3x3 block around p_star without a CanOperate check. Delays grow 0.05 seconds
        /// per list position and the freeze is 0.05 times the number of cells taken. Example: a
        /// full block of nine gives delays 0 to 0.4, counts as combo since nine is at least six,
        /// and freezes for 0.45 seconds.
        /// </summary>
        public void OnClickErase(Star p_star)
        {
            List<Star> waitingClear = new List<Star>();
            // Cells off the board or empty are already left out by FindNearestTarget2.
            Vector2[] nearestPos = FindNearestTarget2(starMatrix, p_star.Column, p_star.Row);
            foreach (Vector2 pos in nearestPos)
            {
                int col = (int)pos.y, row = (int)pos.x;
                waitingClear.Add(starMatrix[col][row]);
            }
            if (waitingClear.Count > 0)
            {
                int removedCount = 0;
                for (int i = 0; i < waitingClear.Count; i++)
                {
                    if(NotifyStarDismiss(waitingClear[i], ScoreRecorder.GetScore(removedCount + 1), waitingClear.Count >= NotifyComboMinimum, 0.05f * i))
                    {
                        removedCount++;
                    }
                }
                NotifyCombo(removedCount);
            }
            Compact();
            SetState(State.MovingDown, 0.05f * waitingClear.Count);
        }
        /// <summary>
        /// Recolors one star and regroups at once, since its group and its neighbors' groups may
        /// change; ignored outside Waiting or during a freeze.
        /// </summary>
        public void OnClickChangeColor(Star star, Star.StarColor p_color)
        {
            if (CanOperate())
            {
                star.ChangeColor(p_color);
                SetupGroups();
            }
        }
        /// <summary>
        /// Calls Cancel on each wild kid; the list itself is kept.
        /// </summary>
        public void CancelWildKids()
        {
            wildKids.ForEach(a => { a.Cancel(); });
        }
        public void Realign()
        {
            if (CanOperate())
            {
                // Makes stars.Count / 2 random swaps. Each swap needs two different stars that can
                // be realigned, so with fewer than two there is none.
                int realignable = 0;
                stars.Foreach(a => { if (a.CanRealign()) realignable++; });
                int times = realignable < 2 ? 0 : stars.Count/ 2;
                for (int i = 0; i < times; i++)
                {
                    int index1 = 0, index2 = 0;
                    // Draws until the two indexes differ and both stars can be realigned; starting
                    // both at 0 forces at least one draw, and the count check above ensures two
                    // such stars exist.
                    while (index1 == index2 || !stars[index1].CanRealign() || !stars[index2].CanRealign())
                    {
                        index1 = starRandom.RandomInt(stars.Count);
                        index2 = starRandom.RandomInt(stars.Count);
                    }
                    Star star1 = stars[index1];
                    Star star2 = stars[index2];

                    // The matrix cells are swapped using each star's Column and Row as read before
                    // PosX and PosY are exchanged below.
                    starMatrix[star1.Column][star1.Row] = star2;
                    starMatrix[star2.Column][star2.Row] = star1;
                    float tempX = star1.PosX, tempY = star1.PosY;
                    star1.PosX = star2.PosX;
                    star1.PosY = star2.PosY;
                    star2.PosX = tempX;
                    star2.PosY = tempY;
                }
                SetupGroups();
            }
        }
        /// <summary>
        /// Removes the given stars at once through RemoveImmediately, bypassing NotifyStarDismiss,
        /// so no score notifier or finish check runs for them; then compacts and starts the fall
        /// after 0.05 seconds. Returns false and does nothing outside Waiting or during a freeze.
        /// </summary>
        public bool SpiderLoot(List<Star> p_stars)
        {
            if (CanOperate())
            {
                for (int i = 0; i < p_stars.Count; i++)
                {
                    p_stars[i].RemoveImmediately();
                }
                Compact();
                SetState(State.MovingDown, 0.05f);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Picks the largest current group whose color matches targetColor, or of any color when
        /// targetColor is None; among equal sizes the first wins. Listeners get a new list of its
        /// stars with the percentage, and the same list is returned; with no match an empty list is
        /// returned and no event raised. Nothing is removed here; SpiderLoot does that.
        /// </summary>
        public List<Star> NotifySpiderLoot(float percentage, Star.StarColor targetColor)
        {
            StarGroup maxGrp = null;
            currentStarGroups.Foreach(
                (StarGroup grp) =>
                {
                    if (maxGrp == null || maxGrp.Count < grp.Count)
                    {
                        if (targetColor == Star.StarColor.None || grp.color == targetColor)
                        {
                            maxGrp = grp;
                        }
                    }
                }
            );
            if (maxGrp != null)
            {
                List<Star> lootList = new List<Star>(maxGrp.AllStars);
                if(OnSpiderLoot != null)
                {
                    OnSpiderLoot(lootList, percentage);
                }
                return lootList;
            }
            return new List<Star>();
        }
        /// <summary>
        /// Turns the board half a turn in place and regroups; column i's cell count is used for its
        /// mirrored column too, so all columns need the same count.
        /// </summary>
        public void Overturn()
        {
            int cols = starMatrix.Count;
            for (int i = 0; i < starMatrix.Count; i++)
			{
                // Swaps cell (i, n) with (cols-1-i, rows-1-n), which turns the board half a turn.
                // n covers the lower half of the rows, and the middle row of an odd count from its
                // left half only, so each pair is swapped once.
                for (int j = starMatrix[i].Count, n = 0; n < (j + 1) / 2; n++)
				{
					// Example with 3 columns and 3 rows: column 0 swaps (0,0) with (2,2) and (0,1)
					// with (2,1); column 1 swaps (1,0) with (1,2) and the centre with itself;
					// column 2 swaps (2,0) with (0,2) and skips its middle row, already swapped
					// from column 0.
					if (2 * n == j - 1 && 2 * i > cols - 1)
						continue;
					Star temp = starMatrix[i][n];
					Star star = starMatrix[cols - 1 - i][j - 1 - n];
					starMatrix[i][n] = star;
					starMatrix[cols - 1 - i][j - 1 - n] = temp;
					// Each moved star gets its new column as PosX and gridRows - 1 - row as PosY
					// before Overturn is called on it.
					if(temp != null)
					{
						int col = cols - 1 - i;
						int row = j - 1 - n;
						temp.PosX = col;
						temp.PosY = gridRows- 1 - row;
						temp.Overturn();
					}
					// The centre cell of an odd board is its own pair, and turns once.
					if(star != null && star != temp)
					{
						int col = i;
						int row = n;
						star.PosX = col;
						star.PosY = gridRows - 1 - row;
						star.Overturn();
					}
				}
			}
			SetupGroups();
		}
		public void NotifyOverturn()
		{
			if(OnOverTurn != null)
			{
				OnOverTurn();
			}
		}
		/// <summary>
		/// Colors of the orthogonal non-null neighbors in FindNearestTarget order; empty when none
		/// exist.
		/// </summary>
		public List<Star.StarColor> GetNeighborColor(int col, int row)
		{
			List<Star.StarColor> colors = new List<Star.StarColor> ();
			Vector2[] neibors = FindNearestTarget (starMatrix, col, row);
			foreach(Vector2 pos in neibors)
			{
				int currentRow = (int)pos.x;
				int currentCol = (int)pos.y;
				colors.Add(starMatrix[currentCol][currentRow].Color);
			}
			return colors;
		}
		/// <summary>
		/// For each distance i from 1 to cells, collects the stars exactly i cells straight up,
		/// down, left and right of the start, skipping cells off the board, empty cells and rocks,
		/// and gives each a timer with delay (i - 1) * interval. Example: cells 2 and interval 0.3
		/// give up to four timers at 0 and four at 0.3. The start cell is never included. Setting
		/// MovingDown then runs the fall cycle, whose Waiting freeze rebuilds the groups.
		/// </summary>
		public List<ColorUpdateTimer> ColorKisserOperate(ColorKisser kisser, int startCol, int startRow, int cells, float interval)
		{
			List<ColorUpdateTimer> timers = new List<ColorUpdateTimer>();
			float delay = 0f;
			for(int i = 1; i <= cells; i++)
			{
				List<Vector2> nearByPos = new List< Vector2>();
				nearByPos.Add (new Vector2(startRow - i, startCol));
				nearByPos.Add (new Vector2(startRow + i, startCol));
				nearByPos.Add (new Vector2(startRow, startCol - i));
				nearByPos.Add (new Vector2(startRow, startCol + i));
				foreach(Vector2 pos in nearByPos)
				{
					int row = (int)pos.x;
					int col = (int)pos.y;
					if(col >= 0 && col < starMatrix.Count && row >= 0 && row < starMatrix[col].Count)
					{
						Star star = starMatrix[col][row];
						if(star != null && star.Color != Star.StarColor.Rock)
						{
							timers.Add(new ColorUpdateTimer(kisser, star, col, row, delay));
						}
					}
				}
				delay += interval;
			}
			SetState(State.MovingDown);
			return timers;
		}
		public void AddColorKisser(ColorKisser kisser)
		{
			if(OnAddColorKisser != null)
			{
				OnAddColorKisser(kisser);
			}
		}
		/// <summary>
		/// Erases whole rows, given as row indexes, across every column. The delay restarts at 0
		/// for each row and rises by 0.1 per star dismissed, so rows animate side by side, while
		/// removedCount runs on across rows and feeds the scores. The combo flag depends on how
		/// many indexes were given. The freeze uses the delay reached in the last row of the array:
		/// rows dismissing 5 and then 3 stars end at 0.5 and 0.3, so the freeze is 0.3.
		/// </summary>
		public void EraseRow(int[] indices)
		{
			int removedCount = 0;
			float delay = 0f;
			foreach(int index in indices)
			{
				delay = 0f;
				for(int i = 0; i < starMatrix.Count; i++)
				{
					if(NotifyStarDismiss(starMatrix[i][index], ScoreRecorder.GetScore(removedCount + 1), indices.Length >= NotifyComboMinimum, delay))
					{
						removedCount++;
						delay += 0.1f;
					}
				}
			}
			if(removedCount > 0)
			{
                NotifyCombo(removedCount);
			}
			Compact();
			SetState(State.MovingDown, delay);
		}
		/// <summary>
		/// Same rules as EraseRow, but each index names a column whose cells are dismissed from row
		/// index 0 upward.
		/// </summary>
		public void EraseCol(int[] indices)
		{
			int removedCount = 0;
			float delay = 0f;
			foreach(int index in indices)
			{
				delay = 0f;
				for(int i = 0; i < starMatrix[index].Count; i++)
				{
					if(NotifyStarDismiss(starMatrix[index][i], ScoreRecorder.GetScore(removedCount + 1), indices.Length >= NotifyComboMinimum, delay))
					{
						removedCount++;
						delay += 0.1f;
					}
				}
			}
			if(removedCount > 0)
			{
				NotifyCombo(removedCount);
			}
			Compact();
			SetState(State.MovingDown, delay);
		}
		/// <summary>
		/// Dismisses the given stars with delays of 0.05 seconds per list position and freezes for
		/// 0.05 times the list size; an empty list still compacts and starts the fall cycle.
		/// </summary>
		public void EraseRandom(List<Star> targets)
		{
			if(targets.Count > 0)
			{
				int removedCount = 0;
				for (int i = 0; i < targets.Count; i++)
				{
                    if(NotifyStarDismiss(targets[i], ScoreRecorder.GetScore(removedCount + 1), targets.Count >= NotifyComboMinimum, 0.05f * i))
                    {
                        removedCount++;
                    }
				}
                NotifyCombo(removedCount);
			}
			Compact();
			SetState(State.MovingDown, 0.05f * targets.Count);
		}
        /// <summary>
        /// Adds score and puts the machine back in Waiting with no freeze, which also resets the
        /// tips notifier's time.
        /// </summary>
        public void UseIncScoreProp(int p_incScore)
        {
            IncScore(p_incScore);
            SetState(State.Waiting);
        }
        public void IncScore(int p_incScore)
        {
            scoreRecorder.Add(p_incScore);
            NotifyScore(scoreRecorder.ScorePoints);
        }
        protected void NotifyAddStars(Star[] stars)
        {
            if (OnAddStars != null)
            {
                OnAddStars(stars);
            }
        }
        /// <summary>
        /// Raises OnNotifyCombo only for counts of six or more with a listener attached.
        /// </summary>
        private void NotifyCombo(int count)
        {
            if (count >= NotifyComboMinimum && OnNotifyCombo != null)
            {
                OnNotifyCombo(count);
            }
        }
        /// <summary>
        /// The finish verifier sees each new score before listeners do; it is created by Start,
        /// which must have run first.
        /// </summary>
        internal void NotifyScore(int score)
        {
            finishVerifier.CheckScoreChanges(score);
            if (OnScoreNotify != null)
            {
                OnScoreNotify(score);
            }
        }
        /// <summary>
        /// Shared dismissal step that returns whether the star was dismissed, which callers use to
        /// count removals. Null cells and stars already in Dismiss state return false. On success a
        /// ScoreNotifier is queued with delay + ComboFlyTime + 0.5 seconds, for example 1.7 for a
        /// delay of 0.2, and the finish verifier is told about the star.
        /// </summary>
        private bool NotifyStarDismiss(Star star, int score, bool combo, float delay)
        {
            if (star == null || star.State == Star.StarState.Dismiss)
            {
                return false;
            }
            bool isDimissSucceed = star.TryDismiss(score, delay);
            if (isDimissSucceed)
            {
                ScoreNotifier notifier = new ScoreNotifier(this, score, delay + ComboFlyTime + 0.5f);
                this.scoreNotifier.Add(notifier);
                finishVerifier.CheckStarDismiss(star);
            }
            return isDimissSucceed;
        }
        /// <summary>
        /// Each column adds gridSize: base 100, size 50, column 2 gives 200.
        /// </summary>
        public float EngineToScreenX(float engineCol)
        {
            return baseScreenX + engineCol * gridSize;
        }
        public float ScreenToEngineX(float screenX)
        {
            return (screenX - baseScreenX) / gridSize;
        }
        /// <summary>
        /// Screen Y falls as engine Y grows: base 500, size 50, engine Y 3 gives 350.
        /// </summary>
        public float EngineToScreenY(float engineRow)
        {
            return baseScreenY - engineRow * gridSize;
        }
        public float ScreenToEngineY(float screenY)
        {
            return (baseScreenY - screenY) / gridSize;
        }
        /// <summary>
        /// The 0.001 keeps values just below a whole number from truncating one cell too low:
        /// 2.9995 gives 3.
        /// </summary>
        public int GetColumnByEngineX(float engineX)
        {
            return (int)(engineX + 0.001f);
        }
        /// <summary>
        /// Engine Y counts from the top and row indexes from the bottom: with 10 rows, engine Y 0
        /// gives row 9.
        /// </summary>
        public int GetRowByEngineY(float engineY)
        {
            return (int)(gridRows - 1 - engineY + 0.001f);
        }
        /// <summary>
        /// Adding half a cell makes each column span from halfway to its left neighbor's centre to
        /// halfway to its right one: with base 100 and size 50, X 124 gives column 0 and X 126
        /// gives column 1.
        /// </summary>
        public int GetColumnByScreenX(float p_screenX)
        {
            return (int)System.Math.Floor((p_screenX - baseScreenX + gridSize / 2) / gridSize);
        }
        /// <summary>
        /// Inverse of the engine Y mapping with the same half-cell rounding. Example: 10 rows, base
        /// 500, size 50: screen Y 500 gives (500 - 25 - 500) / 50 = -0.5, so floor(9.5) = 9, the
        /// top row; screen Y 50 gives floor(0.5) = 0.
        /// </summary>
        public int GetRowByScreenY(float screenY)
        {
            return (int)System.Math.Floor((gridRows - 1 - (baseScreenY - gridSize / 2 - screenY) / gridSize));
        }
        /// <summary>
        /// Null for points off the grid or over an empty cell.
        /// </summary>
        public Star GetTargetStarByScreenPosition(float p_worldX, float p_worldY)
        {
            int col = GetColumnByScreenX(p_worldX);
            int row = GetRowByScreenY(p_worldY);
            if (col >= 0 && col < gridColumns && row >= 0 && row < gridRows)
            {
                return starMatrix[col][row];
            }
            return null;
        }
        public Star GetTargetStarByEnginePosition(float engineX, float engineY)
        {
            int col = GetColumnByEngineX(engineX);
            int row = GetRowByEngineY(engineY);
            if (col >= 0 && col < gridColumns && row >= 0 && row < gridRows)
            {
                return starMatrix[col][row];
            }
            return null;
        }
        public bool IsFinished()
        {
            return state == State.Finished;
        }
        public bool IsStarted()
        {
            return state != State.Unknown && state != State.Finished;
        }
        /// <summary>
        /// Player actions need the Waiting state and no running freeze.
        /// </summary>
        private bool CanOperate()
        {
            return state == State.Waiting && !IsFreezing();
        }
        /// <summary>
        /// Color snapshot indexed [column][row] as ints, with -1 for empty cells or cells beyond
        /// the matrix; if starMatrix is null the result is an empty list.
        /// </summary>
        public List<List<int>> CurrentMatrix()
        {
            List<List<int>> matrix = new List<List<int>>();
            if (starMatrix != null)
            {
                for (int i = 0; i < gridColumns; i++)
                {
                    matrix.Add(new List<int>());
                    for (int j = 0; j < gridRows; j++)
                    {
                        if (i < starMatrix.Count && j < starMatrix[i].Count && starMatrix[i][j] != null)
                        {
                            matrix[i].Add((int)starMatrix[i][j].Color);
                        }
                        else
                        {
                            matrix[i].Add(-1);
                        }
                    }
                }
            }
            return matrix;
        }
    }
}
