// Stand-in for NGUI's input side (NGUI 3.x): UICamera and UIEventListener. There is no touch
// screen here: the host program and the tests deliver input through UICamera.Click and
// UICamera.Key, which do what NGUI does when a collider is tapped or a key is pressed.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // Where the last click landed, in screen pixels.
    public static Vector2 lastTouchPosition;
    // The object last clicked; key presses go to it.
    public static GameObject selectedObject;
    // Receives the key presses when no object is selected.
    public static GameObject fallThrough;

    /// <summary>
    /// Driver hook (not Unity API): a tap where the object is drawn. As NGUI's raycast, the tap
    /// lands on the first object with a collider from it upward (a star view on its board); an
    /// object with none up its chain takes it itself. lastTouchPosition is the object's point
    /// through the camera of its panel. An inactive object, a disabled collider and a disabled
    /// UIButton take no click.
    /// </summary>
    public static void Click(GameObject go)
    {
        if (!go.activeInHierarchy)
        {
            return;
        }
        GameObject target = go;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<Collider>() != null)
            {
                target = t.gameObject;
                break;
            }
        }
        Collider collider = target.GetComponent<Collider>();
        UIButton button = target.GetComponent<UIButton>();
        if ((collider != null && !collider.enabled) || (button != null && !button.enabled))
        {
            return;
        }
        Camera camera = go.transform.root.GetComponentInChildren<Camera>();
        if (camera != null)
        {
            lastTouchPosition = camera.WorldToScreenPoint(go.transform.position);
        }
        selectedObject = target;
        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Driver hook (not Unity API): a key press, sent as OnKey(KeyCode) to the selected object,
    /// or to fallThrough when none is selected.
    /// </summary>
    public static void Key(KeyCode key)
    {
        GameObject target = selectedObject != null && selectedObject.activeInHierarchy ? selectedObject : fallThrough;
        if (target != null)
        {
            target.SendMessage("OnKey", key, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    public VoidDelegate onClick;
    public KeyCodeDelegate onKey;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    void OnKey(KeyCode key)
    {
        if (onKey != null)
        {
            onKey(gameObject, key);
        }
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
