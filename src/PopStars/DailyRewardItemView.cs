/*
 * Single day cell of the daily reward strip. It shows the day label and the reward icon and count
 * from the configs, picks one of two background sprites, toggles the sign, and animates the sign
 * on the cell that matches the latest day.
 */
namespace Zenmera.PopStars
{
    using UnityEngine;

    public class DailyRewardItemView : MonoBehaviour
    {
        public GameObject GetSign;
        public UILabel DayMessage;
        public UISprite RewardIcon;
        public UILabel Count;

        public void SetData(int day, int index, int continueDays, int circleIndex)
        {
            DayMessage.text = day.ToString() + "Day";
            var rewardId = DailyRewardConfigs.Instance.GetDailyRewardId(day);
            RewardIcon.spriteName = ItemConfigs.Instance.GetItemIcon(rewardId);

            Count.text = DailyRewardConfigs.Instance.GetDailyRewardNum(day).ToString();

            // In the first cycle, only indices below continueDays show the sign. In later cycles,
            // continueDays 0 shows it on every cell. Example: continueDays 3 marks indices 0, 1
            // and 2.
            if (circleIndex == 0)
            {
                var bg = this.gameObject.GetComponent<UISprite>();
                bg.spriteName = index < continueDays ? "xd_64" : "xd_67";
                GetSign.SetActive(index < continueDays);
            }
            else
            {
                var bg = this.gameObject.GetComponent<UISprite>();
                bg.spriteName = index < continueDays || continueDays == 0 ? "xd_64" : "xd_67";
                GetSign.SetActive(index < continueDays || continueDays == 0);
            }
            // The cell at index continueDays - 1 gets its sign scaled from 4 down to 1 after 0.2
            // s. With continueDays 0, no index matches.
            if (index == continueDays - 1)
            {
                var tScale = GetSign.AddComponent<TweenScale>();
                tScale.from = new Vector3(4f, 4f, 4f);
                tScale.to = Vector3.one;
                tScale.delay = 0.2f;
                tScale.duration = 1f;
                tScale.ResetToBeginning();
                tScale.PlayForward();
            }
        }
    }
}
