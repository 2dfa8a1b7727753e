/*
 * Plays the story as a timed slideshow of prefabs. BuildClips groups panel paths into five
 * sections, each clip with its display time in seconds. PlayNext instantiates the next clip under
 * Root and reschedules itself with Invoke after that clip's duration. Clips stay on screen until
 * their section ends, when every object created so far is destroyed. After the last section, or on
 * close or Escape, the panel is popped.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
    public class StoryClipsController : MonoBehaviour
    {
        /// <summary>
        /// Prefab path plus the wait, in seconds, before the next clip.
        /// </summary>
        private class ClipsInfo
        {
            public string path;
            public float duration;

            public ClipsInfo(string path, float duration)
            {
                this.path = path;
                this.duration = duration;
            }
        }
        private List<List<ClipsInfo>> clips;

        public GameObject Root;

        private List<GameObject> gameObjs = new List<GameObject>();

        private int currentSection = 0;
        private int count = 0;

        void Start()
        {
            BuildClips();
            currentSection = 0;
            count = 0;
            PlayNext();
        }

        private void BuildClips()
        {
            clips = new List<List<ClipsInfo>>();

            var clip1 = new List<ClipsInfo>();
            // Durations are written in milliseconds and divided by 1000f. Example: 3400 becomes
            // 3.4 seconds.
            clip1.Add(new ClipsInfo(R.Panel.board_one.Path, 3400 / 1000f));
            clip1.Add(new ClipsInfo(R.Panel.board_two.Path, 5500 / 1000f));
            clip1.Add(new ClipsInfo(R.Panel.board_three.Path, 9240 / 1000f));

            clips.Add(clip1);

            var clip2 = new List<ClipsInfo>();
            clip2.Add(new ClipsInfo(R.Panel.board_four.Path, 6500 / 1000f));
            clip2.Add(new ClipsInfo(R.Panel.board_five.Path, 7030 / 1000f));

            clips.Add(clip2);

            var clip3 = new List<ClipsInfo>();
            clip3.Add(new ClipsInfo(R.Panel.board_six.Path, 13000 / 1000f));

            clips.Add(clip3);

            var clip4 = new List<ClipsInfo>();
            clip4.Add(new ClipsInfo(R.Panel.board_seven.Path, 2530 / 1000f));
            clip4.Add(new ClipsInfo(R.Panel.board_eight.Path, 3400 / 1000f));

            clips.Add(clip4);

            var clip5 = new List<ClipsInfo>();
            clip5.Add(new ClipsInfo(R.Panel.board_nine.Path, 7500 / 1000f));

            clips.Add(clip5);
        }

        private void PlayNext()
        {
            // When a section runs out, play moves to the next section and the earlier clips are
            // destroyed. Example: after board_three, count is 3, so section 1 starts with
            // board_four.
            if (count >= clips[currentSection].Count)
            {
                currentSection++;
                count = 0;

                foreach (var item in gameObjs)
                {
                    DestroyObject(item);
                }
            }

            // After the last section, currentSection equals clips.Count (5), so the panel finishes
            // instead of indexing past the list.
            if (currentSection < clips.Count)
            {
                var clip = clips[currentSection][count];
                var go = (GameObject)Instantiate(Resources.Load(clip.path), Vector3.zero, Quaternion.identity);
                go.transform.parent = Root.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                gameObjs.Add(go);

                count++;

                Invoke("PlayNext", clip.duration);
            }
            else
            {
                Finish();
            }
        }

        private void OnDestroy()
        {
            // Cancels a pending PlayNext when the panel is destroyed, for example after closing
            // early.
            CancelInvoke("PlayNext");
        }

        public void OnClickClose()
        {
            Finish();
        }

        public void OnKeyEsc()
        {
            OnClickClose();
        }

        private void Finish()
        {
            ViewManager.Instance.PopPanel();
        }
    }
}
