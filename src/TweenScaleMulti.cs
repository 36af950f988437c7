using System;
using UnityEngine;

/// <summary>
/// Scales its object through the keys, each a factor of the start scale, over the duration; then
/// it disables itself.
/// </summary>
public class TweenScaleMulti : MonoBehaviour
{
    float duration, elapsed;
    Vector3 scale;
    Vector3[] keys;

    public static TweenScaleMulti Begin(GameObject _target, float _duration, Vector3 _scale, params Vector3[] _keys)
    {
        var tween = _target.GetComponent<TweenScaleMulti>();
        if (tween == null)
        {
            tween = _target.AddComponent<TweenScaleMulti>();
        }
        tween.duration = _duration;
        tween.scale = _scale;
        tween.keys = _keys;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float at = Mathf.Min(1, elapsed / duration) * (keys.Length - 1);
        int i = Math.Min((int)at, Math.Max(keys.Length - 2, 0));
        var key = keys.Length == 1 ? keys[0] : Vector3.Lerp(keys[i], keys[i + 1], at - i);
        transform.localScale = Vector3.Scale(scale, key);
        if (elapsed >= duration)
        {
            enabled = false;
        }
    }
}
