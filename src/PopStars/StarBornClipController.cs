/*
 * Intro animation that fills a 10 by 10 grid with star sprites one at a time. BornNew reschedules
 * itself through Invoke every 0.03 s. Each call spawns a board_nine_star prefab with a random
 * color sprite, then tweens it from far above and from zero scale into its slot over 0.5 s. Slots
 * run left to right and then row by row downward, 31 units apart, starting at starPos.
 */
using UnityEngine;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
    public class StarBornClipController : MonoBehaviour
    {
        //slot number in colum
        private const int COL_COUNT = 10;
        // slot number in raw
        private const int ROW_COUNT = 10;
        //slot width
        private const int SLOT_WIDTH = 31;

        private const float DURATION = 3f;

        public Transform starPos;
        // born count
        private int count = 0;
        //born star current colum
        private int col = 0;
        static EventDelegate.Callback endBornStarHandler;
        static EventDelegate.Callback endChangeColorHandler;

        void Start()
        {
            Invoke("BornNew", 0.03f);
        }

        private void BornNew()
        {
            if (count < ROW_COUNT)
            {
                // Slot offset from starPos. Example: column 3, row 2 gives (93, -62).
                Vector3 pos = starPos.localPosition + new Vector3(col * SLOT_WIDTH, -count * SLOT_WIDTH, 0f);

                GameObject star = (GameObject)Instantiate(Resources.Load(R.Panel.board_nine_star.Path), pos, Quaternion.identity);
                star.transform.parent = starPos.parent;
                // The position given to Instantiate is overwritten after parenting, so the tween
                // starts at y 1000 and ends at the computed slot.
                star.transform.localPosition = new Vector3(0f, 1000f, 0f);
                star.transform.localScale = Vector3.zero;
                AddTween(star, pos);
                var starWidget = star.GetComponent<UISprite>();
                // Random.Range with int bounds excludes the upper bound, so the color value is 1
                // to 5. The sprite name is "star_" plus the lower-cased enum name.
                var color = (Star.StarColor)UnityEngine.Random.Range(1, 6);
                starWidget.spriteName = "star_" + color.ToString().ToLower();

                col++;
                // After 10 columns the row counter advances. Once it reaches ROW_COUNT, after 100
                // stars, BornNew stops rescheduling.
                if (col >= COL_COUNT)
                {
                    col = 0;
                    count++;
                }

                Invoke("BornNew", 0.03f);
            }
        }

        private void AddTween(GameObject star, Vector3 to)
        {
            TweenPosition tPos = star.AddComponent<TweenPosition>();
            tPos.from = star.transform.localPosition;
            tPos.to = to;
            tPos.duration = 0.5f;
            tPos.delay = 0f;
            tPos.ResetToBeginning();
            tPos.Play();
            if (endBornStarHandler == null)
            {
                endBornStarHandler = () =>
                {
                };
            }
            EventDelegate.Add(tPos.onFinished, endBornStarHandler);

            TweenScale tScale = star.AddComponent<TweenScale>();
            tScale.from = star.transform.localScale;
            tScale.to = Vector3.one;
            tScale.duration = 0.5f;
            tScale.delay = 0f;
            tScale.ResetToBeginning();
            tScale.Play();
            EventDelegate.Add(tScale.onFinished, () =>
            {
            });
        }
    }
}
