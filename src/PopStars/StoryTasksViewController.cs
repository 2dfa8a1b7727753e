using System.Collections;
using UnityEngine;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
    /// <summary>
    /// The story world map: under ScrollObj one object per story level, which clones its button at
    /// Start. Open levels show their open icon and can be picked; cleared ones also show their
    /// stars. The airship waits at the furthest open level and flies on to a newly opened one.
    /// </summary>
    public class StoryTasksViewController : MonoBehaviour
    {
        public Camera BaseCamera;
        public GameObject ScrollObj;
        public AirshipController Airship;

        private TaskButtonPrefabCloneController[] levels;

        IEnumerator Start()
        {
            levels = ScrollObj.GetComponentsInChildren<TaskButtonPrefabCloneController>();
            Airship.transform.position = FurthestOpenLevel().transform.position;

            // The level objects clone their buttons in their own Start.
            yield return null;
            foreach (TaskButtonPrefabCloneController level in levels)
            {
                // The loop variable is shared by every iteration, so each button keeps its own copy.
                int id = level.Level;
                UIButton button = level.GetComponentInChildren<UIButton>();
                button.transform.GetChild(0).GetComponent<UILabel>().text = StoryLevelConfigs.Instance.GetSerial(id).ToString();
                EventDelegate.Add(button.onClick, delegate
                {
                    OnClickLevel(id);
                });
            }
            RefreshMap();

            EventManager.Instance.RegisterHandler(EventType.RefreshMap, OnRefreshMap);
            EventManager.Instance.RegisterHandler(EventType.ShowOpenLevel, OnShowOpenLevel);
            EventManager.Instance.RegisterHandler(EventType.GoToBossLevel, OnGoToBossLevel);
        }

        void OnDestroy()
        {
            EventManager.StaticUnRegisterHandler(EventType.RefreshMap, OnRefreshMap);
            EventManager.StaticUnRegisterHandler(EventType.ShowOpenLevel, OnShowOpenLevel);
            EventManager.StaticUnRegisterHandler(EventType.GoToBossLevel, OnGoToBossLevel);
        }

        private void RefreshMap()
        {
            foreach (TaskButtonPrefabCloneController level in levels)
            {
                int stars = AccountManager.Instance.GetStoryLevelStars(level.Level);
                Transform button = level.GetComponentInChildren<UIButton>().transform;
                button.GetComponent<UISprite>().spriteName = StoryLevelConfigs.Instance.IsOpen(level.Level) ? StoryLevelConfigs.Instance.GetOpenIcon(level.Level) : StoryLevelConfigs.Instance.GetCloseIcon(level.Level);
                button.GetChild(1).GetComponent<UILabel>().text = stars.ToString();
                button.GetChild(1).gameObject.SetActive(stars > 0);
            }
        }

        /// <summary>
        /// The last open level on the map; the levels lie in the order they open.
        /// </summary>
        private TaskButtonPrefabCloneController FurthestOpenLevel()
        {
            TaskButtonPrefabCloneController furthest = null;
            foreach (TaskButtonPrefabCloneController level in levels)
            {
                if (StoryLevelConfigs.Instance.IsOpen(level.Level))
                {
                    furthest = level;
                }
            }
            return furthest;
        }

        /// <summary>
        /// The story result cleared the furthest level in full: the airship flies over the new
        /// level's land markers to its button, then the map shows it open.
        /// </summary>
        private void OnShowOpenLevel(CamelEvent e)
        {
            TaskButtonPrefabCloneController level = FurthestOpenLevel();
            Airship.CreateBezierLine(level.gameObject, level.WayPoints, RefreshMap);
        }

        private void OnRefreshMap(CamelEvent e)
        {
            RefreshMap();
        }

        /// <summary>
        /// The story result has already selected the boss level.
        /// </summary>
        private void OnGoToBossLevel(CamelEvent e)
        {
            RefreshMap();
            ResultViewControllerBase.GoToLevelPrepare(AccountManager.Instance.SelectedStoryLevelId);
        }

        private void OnClickLevel(int levelId)
        {
            // Closed levels do not react.
            if (StoryLevelConfigs.Instance.IsOpen(levelId))
            {
                AccountManager.Instance.SelectedStoryLevelId = levelId;
                ResultViewControllerBase.GoToLevelPrepare(levelId);
            }
        }

        public void OnClickClose()
        {
            ViewManager.Instance.PopPanel();
        }

        public void OnKeyEsc()
        {
            OnClickClose();
        }
    }
}
