using System.Collections.Generic;
using UnityEngine;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
    /// <summary>
    /// The story world map: one button per story level, following the preLevel chain from level
    /// 1. Open levels show their open icon and can be picked; cleared ones also show their stars.
    /// </summary>
    public class StoryTasksViewController : MonoBehaviour
    {
        public Camera BaseCamera;
        public GameObject ScrollObj;
        /// <summary>
        /// Hidden template: UIButton and UISprite (the icon), child 0 a UILabel (the serial), child
        /// 1 a UILabel (the stars). Its parent carries the UIGrid that lays the copies out.
        /// </summary>
        public GameObject TaskButton;

        private Dictionary<int, GameObject> taskButtons = new Dictionary<int, GameObject>();

        void Start()
        {
            for (int levelId = 1; StoryLevelConfigs.Instance.GetStoryLevelConfig(levelId) != null; levelId = StoryLevelConfigs.Instance.GetNextLevelId(levelId))
            {
                GameObject button = Instantiate(TaskButton) as GameObject;
                button.transform.parent = TaskButton.transform.parent;
                button.transform.localPosition = Vector3.zero;
                button.transform.localScale = Vector3.one;
                button.SetActive(true);
                button.transform.GetChild(0).GetComponent<UILabel>().text = StoryLevelConfigs.Instance.GetSerial(levelId).ToString();
                // The loop variable is shared by every iteration, so each button keeps its own copy.
                int id = levelId;
                EventDelegate.Add(button.GetComponent<UIButton>().onClick, delegate
                {
                    OnClickLevel(id);
                });
                taskButtons.Add(levelId, button);
            }
            TaskButton.transform.parent.gameObject.GetComponent<UIGrid>().enabled = true;
            RefreshMap();

            EventManager.Instance.RegisterHandler(EventType.RefreshMap, OnRefreshMap);
            EventManager.Instance.RegisterHandler(EventType.ShowOpenLevel, OnRefreshMap);
            EventManager.Instance.RegisterHandler(EventType.GoToBossLevel, OnGoToBossLevel);
        }

        void OnDestroy()
        {
            EventManager.StaticUnRegisterHandler(EventType.RefreshMap, OnRefreshMap);
            EventManager.StaticUnRegisterHandler(EventType.ShowOpenLevel, OnRefreshMap);
            EventManager.StaticUnRegisterHandler(EventType.GoToBossLevel, OnGoToBossLevel);
        }

        private void RefreshMap()
        {
            foreach (KeyValuePair<int, GameObject> pair in taskButtons)
            {
                int levelId = pair.Key;
                int stars = AccountManager.Instance.GetStoryLevelStars(levelId);
                pair.Value.GetComponent<UISprite>().spriteName = StoryLevelConfigs.Instance.IsOpen(levelId) ? StoryLevelConfigs.Instance.GetOpenIcon(levelId) : StoryLevelConfigs.Instance.GetCloseIcon(levelId);
                pair.Value.transform.GetChild(1).GetComponent<UILabel>().text = stars.ToString();
                pair.Value.transform.GetChild(1).gameObject.SetActive(stars > 0);
            }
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
