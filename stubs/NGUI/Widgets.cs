// Stand-in for NGUI's widgets and containers (NGUI 3.x): UIWidget, UILabel, UISprite, UIPanel,
// UIRoot, UIGrid, UIScrollView, UIDragScrollView and UIButton. They keep the state the game reads
// and writes; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] protected Color mColor = new Color(1f, 1f, 1f, 1f);
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }
}

public class UILabel : UIWidget
{
    [SerializeField] protected string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }
}

public class UISprite : UIWidget
{
    [SerializeField] protected string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}

public class UIPanel : MonoBehaviour
{
    public int startingRenderQueue = 3000;
    // Clip area in the panel's space: centre x, y and size z, w. A zero size means no clipping.
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;

    /// <summary>
    /// The screen's size in UI units, as the UIRoot above scales it.
    /// </summary>
    public Vector2 GetWindowSize()
    {
        float scale = 1f;
        for (Transform t = transform; t != null; t = t.parent)
        {
            UIRoot root = t.GetComponent<UIRoot>();
            if (root != null)
            {
                scale = (float)root.activeHeight / Screen.height;
                break;
            }
        }
        return new Vector2(Screen.width * scale, Screen.height * scale);
    }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        Flexible,
        Constrained,
        ConstrainedOnMobiles,
    }

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public bool fitWidth = false;
    public bool fitHeight = true;

    /// <summary>
    /// The height of the screen in UI units.
    /// </summary>
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible)
            {
                return Screen.height;
            }
            float screenAspect = (float)Screen.width / Screen.height;
            float designAspect = (float)manualWidth / manualHeight;
            // Fit the width when only the width is fitted, or when both are and the screen is
            // narrower than the design.
            if (fitWidth && (!fitHeight || screenAspect < designAspect))
            {
                return (int)Math.Round(manualWidth / screenAspect);
            }
            return manualHeight;
        }
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // Cells per row (or per column when vertical); 0 puts them all on one line.
    public int maxPerLine = 0;

    void Update()
    {
        // Enabling the grid asks for one layout pass.
        Reposition();
        enabled = false;
    }

    /// <summary>
    /// Lays the active children out in cells from the grid's origin, right and down.
    /// </summary>
    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int along = maxPerLine > 0 ? index % maxPerLine : index;
            int across = maxPerLine > 0 ? index / maxPerLine : 0;
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(along * cellWidth, -across * cellHeight, z)
                : new Vector3(across * cellWidth, -along * cellHeight, z);
            index++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Moves the content (this object, with its UIPanel's clip offset moved the other way) so that
    /// it fills the clip area, or lies inside it when smaller. Returns whether it moved.
    /// The move is always instant.
    /// </summary>
    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        UIPanel panel = GetComponent<UIPanel>();
        Vector4 clip = panel.baseClipRegion;
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        if (clip.z <= 0f || clip.w <= 0f || widgets.Length == 0)
        {
            return false;
        }
        float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
        foreach (UIWidget w in widgets)
        {
            Vector3 p = Vector3.zero;
            for (Transform t = w.transform; t != transform; t = t.parent)
            {
                p += t.localPosition;
            }
            minX = Math.Min(minX, p.x - w.width * 0.5f);
            maxX = Math.Max(maxX, p.x + w.width * 0.5f);
            minY = Math.Min(minY, p.y - w.height * 0.5f);
            maxY = Math.Max(maxY, p.y + w.height * 0.5f);
        }
        float centerX = clip.x + panel.clipOffset.x;
        float centerY = clip.y + panel.clipOffset.y;
        float dx = horizontal ? Constrain(minX, maxX, centerX - clip.z * 0.5f, centerX + clip.z * 0.5f) : 0f;
        float dy = vertical ? Constrain(minY, maxY, centerY - clip.w * 0.5f, centerY + clip.w * 0.5f) : 0f;
        if (dx == 0f && dy == 0f)
        {
            return false;
        }
        transform.localPosition += new Vector3(dx, dy, 0f);
        panel.clipOffset = new Vector2(panel.clipOffset.x - dx, panel.clipOffset.y - dy);
        return true;
    }

    static float Constrain(float min, float max, float clipMin, float clipMax)
    {
        if (max - min > clipMax - clipMin)
        {
            // Larger than the clip: no gap may show at either edge.
            if (min > clipMin) return clipMin - min;
            if (max < clipMax) return clipMax - max;
        }
        else
        {
            if (min < clipMin) return clipMin - min;
            if (max > clipMax) return clipMax - max;
        }
        return 0f;
    }
}

public class UIDragScrollView : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}
