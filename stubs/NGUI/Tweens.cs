// Stand-in for the NGUI asset's tweens: UITweener runs from its start to its end over its duration
// during frames (after its delay, along its curve), then turns itself off and calls onFinished.
// TweenAlpha, TweenPosition and TweenScale apply the value; UIPlayTween plays the tweens on its own
// object and calls its own onFinished when all of them have ended.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float delay;
    public float duration = 1;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    bool forward = true;
    float waited;

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward = true)
    {
        this.forward = forward;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction, with the delay to wait again.</summary>
    public void ResetToBeginning()
    {
        factor = forward ? 0 : 1;
        waited = 0;
        Sample(factor);
    }

    void Update()
    {
        waited += Time.deltaTime;
        if (waited < delay) return;
        float step = duration > 0 ? Time.deltaTime / duration : 1;
        factor = Mathf.Clamp01(factor + (forward ? step : -step));
        Sample(factor);
        if (factor == (forward ? 1 : 0))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    void Sample(float at)
    {
        OnUpdate(animationCurve.Evaluate(at));
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1;
    public float to = 1;

    protected override void OnUpdate(float factor)
    {
        var widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = from + (to - from) * factor;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}

public class UIPlayTween : MonoBehaviour
{
    public bool resetOnPlay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    readonly List<UITweener> playing = new List<UITweener>();

    public void Play(bool forward)
    {
        playing.Clear();
        playing.AddRange(gameObject.GetComponents<UITweener>());
        foreach (var tween in playing)
        {
            tween.Play(forward);
            if (resetOnPlay) tween.ResetToBeginning();
        }
    }

    void Update()
    {
        if (playing.Count == 0 || playing.Exists(tween => tween.enabled)) return;
        playing.Clear();
        EventDelegate.Execute(onFinished);
    }
}
