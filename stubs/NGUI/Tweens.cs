// Stand-in for NGUI's tweens and springs (a UI library): UITweener, TweenAlpha, TweenScale,
// SpringPosition, SpringPanel, and the example script Spin. They run in Update over game time
// (Time.deltaTime) and end exactly at their target.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Method method = Method.Linear;

    public Style style = Style.Once;

    public float duration = 1f;

    public float delay;

    /// <summary>
    /// Progress through the tween, 0..1 (before easing).
    /// </summary>
    public float tweenFactor;

    private bool mStarted;

    private float mDelayLeft;

    private float mDirection = 1f;

    private void Update()
    {
        float dt = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f)
            {
                return;
            }
            dt = -mDelayLeft;
            mDelayLeft = 0f;
        }
        tweenFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
        if (style == Style.Once)
        {
            if (tweenFactor >= 1f)
            {
                tweenFactor = 1f;
                Sample(1f, true);
                enabled = false;
                return;
            }
        }
        else if (style == Style.Loop)
        {
            tweenFactor -= (float)Math.Floor(tweenFactor);
        }
        else if (tweenFactor > 1f || tweenFactor < 0f)
        {
            tweenFactor = tweenFactor > 1f ? 2f - tweenFactor : -tweenFactor;
            mDirection = -mDirection;
        }
        Sample(tweenFactor, false);
    }

    /// <summary>
    /// Applies the tween at the given factor; a finished tween is set exactly to its target.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn:
                f = 1f - (float)Math.Sin(0.5 * Math.PI * (1f - f));
                break;
            case Method.EaseOut:
                f = (float)Math.Sin(0.5 * Math.PI * f);
                break;
            case Method.EaseInOut:
                f = f - (float)(Math.Sin(2.0 * Math.PI * f) / (2.0 * Math.PI));
                break;
        }
        OnUpdate(f, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>
    /// Gets or adds the tween on the object and restarts it from the beginning, played once.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        comp.style = Style.Once;
        comp.tweenFactor = 0f;
        comp.mDirection = 1f;
        comp.mStarted = false;
        comp.enabled = true;
        return comp;
    }

    /// <summary>A tween begun with no duration takes its end value at once.</summary>
    protected static T Started<T>(T comp) where T : UITweener
    {
        if (comp.duration <= 0f)
        {
            comp.tweenFactor = 1f;
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

/// <summary>
/// Fades the UIRect on its object; an object without one fades every UIRect below it.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;

    public float to = 1f;

    public float value
    {
        get
        {
            UIRect[] rects = Targets();
            return rects.Length > 0 ? rects[0].alpha : 1f;
        }
        set
        {
            foreach (UIRect rect in Targets())
            {
                rect.alpha = value;
            }
        }
    }

    private UIRect[] Targets()
    {
        UIRect own = GetComponent<UIRect>();
        return own != null ? new UIRect[] { own } : GetComponentsInChildren<UIRect>(true);
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = isFinished ? to : from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return Started(comp);
    }
}

/// <summary>
/// Scales its transform (localScale).
/// </summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;

    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = isFinished ? to : from + (to - from) * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        return Started(comp);
    }
}

/// <summary>
/// Moves its transform's localPosition towards target with an exponential spring; when close it
/// snaps to the target, disables itself and fires the static onFinished with its object (a
/// project change to NGUI).
/// </summary>
public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished(GameObject go);

    public static OnFinished onFinished;

    public Vector3 target = Vector3.zero;

    public float strength = 10f;

    private void Update()
    {
        Vector3 pos = transform.localPosition;
        pos += (target - pos) * (1f - (float)Math.Exp(-strength * Time.deltaTime));
        if ((target - pos).sqrMagnitude < 0.0001f)
        {
            transform.localPosition = target;
            enabled = false;
            if (onFinished != null)
            {
                onFinished(gameObject);
            }
        }
        else
        {
            transform.localPosition = pos;
        }
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPosition>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>
/// Springs a scroll view's transform (localPosition) to target, as SpringPosition does. While
/// mDisablePanel (a project change to NGUI) is true it holds still.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;

    public float strength = 10f;

    public bool mDisablePanel;

    private void Update()
    {
        if (mDisablePanel)
        {
            return;
        }
        Vector3 pos = transform.localPosition;
        pos += (target - pos) * (1f - (float)Math.Exp(-strength * Time.deltaTime));
        if ((target - pos).sqrMagnitude < 0.0001f)
        {
            transform.localPosition = target;
            enabled = false;
        }
        else
        {
            transform.localPosition = pos;
        }
    }
}

/// <summary>
/// NGUI's example script: turns its transform by rotationsPerSecond * 360 degrees per second.
/// </summary>
public class Spin : MonoBehaviour
{
    public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);

    private void Update()
    {
        transform.localRotation = transform.localRotation * Quaternion.Euler(rotationsPerSecond * (360f * Time.deltaTime));
    }
}
