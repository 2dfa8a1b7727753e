using UnityEngine;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Loads panels and fills render pools at start so the first game does not stall on loading.
    /// </summary>
    public class ResourcePreloader : MonoBehaviour
    {
        void Start()
        {
            PreLoad(R.Panel.confirm_cancel_panel.path);
            PreLoad(R.Panel.game_panel.path);
            //pool
            RenderPoolManager.Instance.Preload(R.Particle.pop_xiaochu_red.path, 10);
            RenderPoolManager.Instance.Preload(R.Particle.pop_xiaochu_violet.path, 10);
            RenderPoolManager.Instance.Preload(R.Particle.pop_xiaochu_yellow.path, 10);
            RenderPoolManager.Instance.Preload(R.Particle.pop_xiaochu_blue.path, 10);
            RenderPoolManager.Instance.Preload(R.Particle.pop_xiaochu_green.path, 10);
            RenderPoolManager.Instance.Preload(R.Panel.score_get.path, 15);
            RenderPoolManager.Instance.Preload(R.Panel.rock_chip.path, 5);
            RenderPoolManager.Instance.Preload(R.Panel.ice.path, 5);
            RenderPoolManager.Instance.Preload(R.Panel.monster.path, 1);
            RenderPoolManager.Instance.Preload(R.Panel.star.path, 100);
        }

        /// <summary>
        /// Loads the asset only so later loads of the same path are faster; the result is
        /// discarded.
        /// </summary>
        private void PreLoad(string path)
        {
            var go = Resources.Load(path);
        }
    }
}
