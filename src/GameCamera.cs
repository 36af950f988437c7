using System.Collections;
using UnityEngine;

/// <summary>
/// The map's camera, which can shake for a while.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public static GameCamera instance;
    public Camera camera;

    void Awake()
    {
        instance = this;
        camera = GetComponent<Camera>();
    }

    /// <summary>
    /// Shakes the camera for _milliseconds by up to _strength, fading out when _fade.
    /// </summary>
    public static void SetCameraShake(int _milliseconds, bool _fade, float _strength)
    {
        if (instance != null)
        {
            instance.StartCoroutine(instance.Shake(_milliseconds / 1000f, _fade, _strength));
        }
    }

    IEnumerator Shake(float _duration, bool _fade, float _strength)
    {
        var rest = transform.localPosition;
        for (float time = 0; time < _duration; time += Time.deltaTime)
        {
            var power = _fade ? _strength * (1 - time / _duration) : _strength;
            transform.localPosition = rest + Vector3.one.RandomXYZ(-power, power);
            yield return null;
        }
        transform.localPosition = rest;
    }
}
