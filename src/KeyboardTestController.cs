/*
 * Subscribes to NGUI key events on its own GameObject at Start and logs each key code together
 * with the name of the object that raised it.
 */
using Zenmera.PopStars;
using UnityEngine;

public class KeyboardTestController : MonoBehaviour
{
    public KeyboardTestController()
    {
    }

    void Start()
    {
        UIEventListener listener = UIEventListener.Get(this.gameObject);
        listener.onKey += onKey;
    }

    private void onKey(GameObject go, KeyCode key)
    {
        Logger.Log("key: " + key + ", object: " + go.name);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
