// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha) and EventDelegate: a tween that
// is enabled moves its factor between 0 and 1 over its duration, linearly, each Update, and at the end
// disables itself and runs its onFinished callbacks.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    readonly MonoBehaviour m_target;
    readonly string m_methodName;

    /// <summary>Calls the target's method of that name, private ones too.</summary>
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        m_target = target;
        m_methodName = methodName;
    }

    public void Execute()
    {
        EngineHost.Call(m_target, m_methodName, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public abstract class UITweener : MonoBehaviour
{
    float m_factor;
    bool m_forward = true;

    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    /// <summary>Applies the value at this factor.</summary>
    protected abstract void Sample(float factor);

    /// <summary>A factor within 0.0001 of the end counts as the end, so that rounding in the sum of
    /// frame times costs no extra frame. The tween is disabled before its callbacks run, so a callback
    /// may play it again.</summary>
    void Update()
    {
        float step = Time.deltaTime / duration;
        m_factor = Mathf.Clamp01(m_factor + (m_forward ? step : -step));
        bool done = m_forward ? m_factor > 0.9999f : m_factor < 0.0001f;
        if (done) m_factor = m_forward ? 1f : 0f;
        Sample(m_factor);
        if (!done) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    /// <summary>Back to the start of the current direction: factor 0 forward, 1 in reverse.</summary>
    public void ResetToBeginning()
    {
        m_factor = m_forward ? 0f : 1f;
        Sample(m_factor);
    }

    public void PlayForward()
    {
        m_forward = true;
        enabled = true;
    }

    /// <summary>Plays the other way from where it is; from factor 0 it plays forward.</summary>
    public void Toggle()
    {
        m_forward = m_factor > 0f ? !m_forward : true;
        enabled = true;
    }
}

/// <summary>Moves transform.localPosition.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public void SetStartToCurrentValue() { from = transform.localPosition; }

    protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

/// <summary>Sets the alpha of the UIWidget on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float factor) { GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, factor); }
}
