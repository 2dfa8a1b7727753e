using UnityEngine;

namespace Zenmera.PopStars
{
    public static class LayerUtils
    {
        /// <summary>
        /// Puts the object and everything under it on the layer, so one camera draws them all.
        /// </summary>
        public static void SetObjectLayer(GameObject go, LayerEnum layer)
        {
            foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.layer = (int)layer;
            }
        }
    }
}
