/*
 * Fades a UIWidget's alpha from start to end over duration seconds, beginning startDelay seconds
 * after Start. It can also slide the children into place and ping-pong the fade. Start zeroes the
 * alpha and schedules DelayedStart. Restart and Stop end every running coroutine, including Move
 * and any queued loop leg.
 */
using System.Collections;
using UnityEngine;

public class TweenWidgetAlpha : MonoBehaviour
{
    private void Start()
    {
        this.widget = base.GetComponent<UIWidget>();
        this.widget.alpha = 0f;
        base.Invoke("DelayedStart", this.startDelay);
    }

    private void DelayedStart()
    {
        base.StartCoroutine(this.Tween(this.start, this.end));
    }

    public void Stop()
    {
        base.StopAllCoroutines();
        this.widget.alpha = 0f;
    }

    public void Restart()
    {
        // A fade or loop still running stops first, so only one tween drives the alpha.
        base.StopAllCoroutines();
        base.StartCoroutine(this.Tween(this.start, this.end));
    }

    private IEnumerator Move()
    {
        float d = this.duration;
        for (int i = 0; i < base.transform.childCount; i++)
        {
            GameObject child = base.transform.GetChild(i).gameObject;
            Vector3 localPosition = child.transform.localPosition;
            // Each child after the first starts at the previous child's position and moves to its
            // own, one child per frame.
            if (i != 0)
            {
                child.transform.localPosition = base.transform.GetChild(i - 1).localPosition;
            }
            // Each later child gets a shorter tween; with duration 1 and four children, child 0
            // takes lerp(0.9, 0.5, 0) = 0.9 s and child 1 lerp(0.81, 0.45, 0.25) = 0.72 s.
            d = Mathf.Lerp(d * 0.9f, d * 0.5f, (float)i / base.transform.childCount);
            iTween.MoveTo(child, iTween.Hash(new object[]
            {
                "time", d,
                "position", localPosition,
                "islocal", true,
                "easetype", iTween.EaseType.easeOutCubic
            }));
            yield return 0;
        }
        yield return new WaitForSeconds(this.duration * 0.8f);
        yield break;
    }

    private IEnumerator Tween(float begin, float end)
    {
        float t = 0f;
        if (this.moveChildren)
        {
            base.StartCoroutine(this.Move());
        }
        yield return new WaitForSeconds(0.1f);
        while (t < this.duration)
        {
            t += Time.deltaTime;
            // Mathf.Lerp clamps t / duration, so the last frame lands exactly on end; a duration
            // of 0 skips the loop and leaves the alpha unchanged.
            this.widget.alpha = Mathf.Lerp(begin, end, t / this.duration);
            yield return 0;
        }
        // wait flips after each leg, so the delay pause follows every second leg, which is the
        // return fade when looping.
        if (this.wait)
        {
            yield return new WaitForSeconds(this.delay);
            this.wait = !this.wait;
        }
        else
        {
            this.wait = !this.wait;
        }
        if (this.loop)
        {
            base.StartCoroutine(this.Tween(end, begin));
        }
        yield break;
    }

    public float duration;
    public float startDelay;
    public float delay;
    public float start;
    public float end = 1f;
    public bool loop;
    public bool moveChildren;
    public bool alwaysRun;
    private UIWidget widget;
    private bool wait;
}
