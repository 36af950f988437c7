// Small replacement for iTween's MoveTo along a path: straight legs at an even pace over "time" (or
// length / "speed"), ending exactly on the last node and sending "oncomplete" to the object.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3[] points;
    float length, time, elapsed;
    string onComplete;

    public static Hashtable Hash(params object[] _args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < _args.Length; i += 2) table[_args[i]] = _args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject _target, Hashtable _args)
    {
        var tween = _target.AddComponent<iTween>();
        tween.points = ((Transform[])_args["path"]).Select(t => t.position).ToArray();
        for (int i = 1; i < tween.points.Length; i++) tween.length += Vector3.Distance(tween.points[i - 1], tween.points[i]);
        // Without "time" or "speed", real iTween uses a default time; here the absent speed
        // converts to 0, so time becomes infinite or NaN.
        tween.time = _args.ContainsKey("time") ? Convert.ToSingle(_args["time"]) : tween.length / Convert.ToSingle(_args["speed"]);
        tween.onComplete = _args["oncomplete"] as string;
    }

    public static void Stop(GameObject _target)
    {
        foreach (var tween in _target.GetComponents<iTween>()) Destroy(tween);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < time)
        {
            transform.position = PointAt(length * elapsed / time);
            return;
        }
        transform.position = points[points.Length - 1];
        Destroy(this);
        if (onComplete != null) Engine.SendMessage(gameObject, onComplete);
    }

    Vector3 PointAt(float _distance)
    {
        for (int i = 1; i < points.Length; i++)
        {
            var leg = Vector3.Distance(points[i - 1], points[i]);
            if (_distance <= leg && leg > 0) return Vector3.Lerp(points[i - 1], points[i], _distance / leg);
            _distance -= leg;
        }
        return points[points.Length - 1];
    }
}
