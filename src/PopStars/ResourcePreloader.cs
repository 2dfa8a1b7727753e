/*
 * On Start, loads two panel prefabs through Resources.Load and asks RenderPoolManager to
 * pre-create pooled instances. The pool covers the pop particle for each of the five star colors
 * and several board objects, with a count per path ranging from 1 for the monster to 100 for
 * stars.
 */
using UnityEngine;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
    public class ResourcePreloader : MonoBehaviour
    {
        void Start()
        {
            PreLoad(R.Panel.confirm_cancel_panel.Path);
            PreLoad(R.Panel.game_panel.Path);
            //pool
            RenderPoolManager.Instance.Preload(R.Particle.pop_xiaochu_red.Path, 10);
            RenderPoolManager.Instance.Preload(R.Particle.pop_xiaochu_violet.Path, 10);
            RenderPoolManager.Instance.Preload(R.Particle.pop_xiaochu_yellow.Path, 10);
            RenderPoolManager.Instance.Preload(R.Particle.pop_xiaochu_blue.Path, 10);
            RenderPoolManager.Instance.Preload(R.Particle.pop_xiaochu_green.Path, 10);
            RenderPoolManager.Instance.Preload(R.Panel.score_get.Path, 15);
            RenderPoolManager.Instance.Preload(R.Panel.rock_chip.Path, 5);
            RenderPoolManager.Instance.Preload(R.Panel.ice.Path, 5);
            RenderPoolManager.Instance.Preload(R.Panel.monster.Path, 1);
            RenderPoolManager.Instance.Preload(R.Panel.star.Path, 100);
        }

        private void PreLoad(string path)
        {
            // The returned asset is not kept; the call only loads it.
            Resources.Load(path);
        }
    }
}
