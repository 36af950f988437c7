// Small replacement for NGUI's alpha tween and event delegate: the tween runs over frames and calls
// onFinished when a play ends.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    public EventDelegate(Callback _callback) { callback = _callback; }
    public static void Execute(List<EventDelegate> _list)
    {
        if (_list == null) return;
        foreach (var item in _list.ToArray()) item.callback();
    }
}

public class TweenAlpha : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    /// <summary>
    /// Here value only changes this field; NGUI's TweenAlpha applies the alpha to the widget it
    /// sits on.
    /// </summary>
    public float value;
    int direction = 1;

    public void ResetToBeginning() { value = direction > 0 ? 0 : 1; }
    public void PlayForward() { direction = 1; enabled = true; }
    public void PlayReverse() { direction = -1; enabled = true; }

    void Update()
    {
        value = System.Math.Clamp(value + direction * Time.deltaTime / duration, 0f, 1f);
        if (value == (direction > 0 ? 1 : 0))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }
}
