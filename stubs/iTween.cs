// Stand-in for iTween (the animation library, global namespace): ValueTo tweens a Vector3 over the
// engine's simulated time and reports it through SendMessage, with the usual easing curves.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
        linear,
        easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic,
    }

    Vector3 mFrom;
    Vector3 mTo;
    float mTime;
    float mDelay;
    float mElapsed;
    EaseType mEaseType;
    string mOnUpdate;
    string mOnComplete;
    GameObject mUpdateTarget;
    GameObject mCompleteTarget;

    /// <summary>
    /// Pairs of key and value into a table.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Tweens a Vector3 from "from" to "to" over "time" seconds after "delay" seconds, eased by
    /// "easetype" (default easeOutExpo). Each frame sends "onupdate" with the value, at the end
    /// "oncomplete", to the target or to "onupdatetarget"/"oncompletetarget". Keys ignore case.
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Hashtable a = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry entry in args)
        {
            a[entry.Key] = entry.Value;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.mFrom = (Vector3)a["from"];
        tween.mTo = (Vector3)a["to"];
        tween.mTime = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
        tween.mDelay = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f;
        tween.mEaseType = a.ContainsKey("easetype") ? (EaseType)a["easetype"] : EaseType.easeOutExpo;
        tween.mOnUpdate = (string)a["onupdate"];
        tween.mOnComplete = (string)a["oncomplete"];
        tween.mUpdateTarget = a.ContainsKey("onupdatetarget") ? (GameObject)a["onupdatetarget"] : target;
        tween.mCompleteTarget = a.ContainsKey("oncompletetarget") ? (GameObject)a["oncompletetarget"] : target;
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        if (mElapsed < mDelay)
        {
            return;
        }
        float t = mTime > 0f ? Math.Min((mElapsed - mDelay) / mTime, 1f) : 1f;
        Vector3 value = mFrom + (mTo - mFrom) * Ease(mEaseType, t);
        if (mOnUpdate != null)
        {
            mUpdateTarget.SendMessage(mOnUpdate, value, SendMessageOptions.DontRequireReceiver);
        }
        if (t < 1f)
        {
            return;
        }
        Destroy(this);
        if (mOnComplete != null)
        {
            mCompleteTarget.SendMessage(mOnComplete, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// The eased fraction at t in [0, 1]: each family has an ease-in curve; ease-out mirrors it
    /// and ease-in-out joins the two halves.
    /// </summary>
    static float Ease(EaseType type, float t)
    {
        if (type == EaseType.linear)
        {
            return t;
        }
        string name = type.ToString();
        string family = name.Substring(name.StartsWith("easeInOut") ? 9 : name.StartsWith("easeOut") ? 7 : 6);
        if (name.StartsWith("easeInOut"))
        {
            return t < 0.5f ? EaseIn(family, 2f * t) * 0.5f : 1f - EaseIn(family, 2f - 2f * t) * 0.5f;
        }
        if (name.StartsWith("easeOut"))
        {
            return 1f - EaseIn(family, 1f - t);
        }
        return EaseIn(family, t);
    }

    static float EaseIn(string family, float t)
    {
        switch (family)
        {
            case "Quad": return t * t;
            case "Cubic": return t * t * t;
            case "Quart": return t * t * t * t;
            case "Quint": return t * t * t * t * t;
            case "Sine": return 1f - (float)Math.Cos(t * Math.PI / 2);
            case "Expo": return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
            case "Circ": return 1f - (float)Math.Sqrt(1 - t * t);
            case "Back":
                const float s = 1.70158f;
                return t * t * ((s + 1f) * t - s);
            case "Elastic":
                if (t <= 0f || t >= 1f)
                {
                    return t <= 0f ? 0f : 1f;
                }
                return -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
            default:
                // Bounce: the mirror of a ball dropped and bouncing to rest.
                float u = 1f - t;
                float b;
                if (u < 1f / 2.75f) b = 7.5625f * u * u;
                else if (u < 2f / 2.75f) { u -= 1.5f / 2.75f; b = 7.5625f * u * u + 0.75f; }
                else if (u < 2.5f / 2.75f) { u -= 2.25f / 2.75f; b = 7.5625f * u * u + 0.9375f; }
                else { u -= 2.625f / 2.75f; b = 7.5625f * u * u + 0.984375f; }
                return 1f - b;
        }
    }
}
