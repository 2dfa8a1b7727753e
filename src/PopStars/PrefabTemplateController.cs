using UnityEngine;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Clones the prefab at GetFilePath() + GetPrefabName() under this object when it starts.
    /// </summary>
    public abstract class PrefabTemplateController : MonoBehaviour
    {
        protected abstract string GetFilePath();

        protected abstract string GetPrefabName();

        public virtual void Start()
        {
            GameObject clone = (GameObject)Instantiate(Resources.Load(GetFilePath() + GetPrefabName()));
            clone.transform.parent = transform;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
        }
    }
}
