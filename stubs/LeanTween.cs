// Replacement for the LeanTween tweening library: the calls that the game makes, run by the engine
// stand-in after Update each frame. A tween reads its from-value when it starts (after its delay),
// goes through its ease, and stops when its object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    linear,
    easeInQuad,
    easeOutQuad,
    easeInCubic,
    easeOutCubic,
    easeInOutCubic
}

public class LTDescr
{
    readonly GameObject target;
    readonly Func<Vector3> read;
    readonly Action<Vector3> write;
    readonly float time;
    Vector3 from;
    Vector3 to;
    float delay;
    float passed;
    bool started;
    LeanTweenType ease;
    Action onComplete;
    Action<float> onUpdate;
    int loops;
    bool pingPong;
    bool back;

    internal LTDescr(GameObject target, Func<Vector3> read, Action<Vector3> write, Vector3 to, float time)
    {
        this.target = target;
        this.read = read;
        this.write = write;
        this.to = to;
        this.time = time;
    }

    public LTDescr setEase(LeanTweenType ease)
    {
        this.ease = ease;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    /// <summary>
    /// There and back the given number of times; -1 loops forever.
    /// </summary>
    public LTDescr setLoopPingPong(int loops)
    {
        this.loops = loops;
        pingPong = true;
        return this;
    }

    /// <summary>
    /// Moves the tween on by one frame; false once it has ended.
    /// </summary>
    internal bool Step(float step)
    {
        if (target.destroyed)
        {
            return false;
        }
        passed += step;
        if (passed < delay)
        {
            return true;
        }
        if (!started)
        {
            started = true;
            from = read();
        }
        float t = time <= 0 ? 1f : Math.Min(1f, (passed - delay) / time);
        Vector3 value = from + (to - from) * Ease(t);
        write(value);
        onUpdate?.Invoke(value.x);
        if (t < 1f)
        {
            return true;
        }
        if (pingPong && loops != 0)
        {
            (from, to) = (to, from);
            back = !back;
            if (!back && loops > 0)
            {
                loops--;
            }
            if (back || loops != 0)
            {
                passed = delay;
                return true;
            }
        }
        onComplete?.Invoke();
        return false;
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return 1 - (1 - t) * (1 - t);
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2;
            default: return t;
        }
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>
    /// Sets position.
    /// </summary>
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Add(gameObject, () => transform.position, value => transform.position = value, to, time);
    }

    /// <summary>
    /// Sets the x of localPosition.
    /// </summary>
    public static LTDescr moveX(RectTransform rectTransform, float to, float time)
    {
        // Tweens localPosition.x, whereas LeanTween's RectTransform overload tweens
        // anchoredPosition; moveY below does the same for y.
        return Add(rectTransform.gameObject, () => new Vector3(rectTransform.localPosition.x, 0, 0),
            value => rectTransform.localPosition = new Vector3(value.x, rectTransform.localPosition.y, rectTransform.localPosition.z),
            new Vector3(to, 0, 0), time);
    }

    /// <summary>
    /// Sets the y of localPosition.
    /// </summary>
    public static LTDescr moveY(RectTransform rectTransform, float to, float time)
    {
        return Add(rectTransform.gameObject, () => new Vector3(rectTransform.localPosition.y, 0, 0),
            value => rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, value.x, rectTransform.localPosition.z),
            new Vector3(to, 0, 0), time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Add(gameObject, () => transform.localScale, value => transform.localScale = value, to, time);
    }

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time)
    {
        return scale(rectTransform.gameObject, to, time);
    }

    /// <summary>
    /// Fades the alpha of the renderer's material.
    /// </summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        Material material = gameObject.GetComponent<Renderer>().material;
        return Alpha(gameObject, () => material.color, color => material.color = color, to, time);
    }

    /// <summary>
    /// Fades the alpha of the Image.
    /// </summary>
    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        Image image = rectTransform.GetComponent<Image>();
        return Alpha(rectTransform.gameObject, () => image.color, color => image.color = color, to, time);
    }

    /// <summary>
    /// Fades the alpha of the Text.
    /// </summary>
    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        Text text = rectTransform.GetComponent<Text>();
        return Alpha(rectTransform.gameObject, () => text.color, color => text.color = color, to, time);
    }

    /// <summary>
    /// Reports each value between from and to to setOnUpdate.
    /// </summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, () => new Vector3(from, 0, 0), value => { }, new Vector3(to, 0, 0), time);
    }

    static LTDescr Alpha(GameObject gameObject, Func<Color> read, Action<Color> write, float to, float time)
    {
        return Add(gameObject, () => new Vector3(read().a, 0, 0), value =>
        {
            Color color = read();
            write(new Color(color.r, color.g, color.b, value.x));
        }, new Vector3(to, 0, 0), time);
    }

    static LTDescr Add(GameObject gameObject, Func<Vector3> read, Action<Vector3> write, Vector3 to, float time)
    {
        LTDescr tween = new LTDescr(gameObject, read, write, to, time);
        tweens.Add(tween);
        return tween;
    }

    internal static void Step(float step)
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tween.Step(step))
            {
                tweens.Remove(tween);
            }
        }
    }
}
