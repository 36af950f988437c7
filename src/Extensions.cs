using System;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Stops the routine if it runs and clears the reference.
    /// </summary>
    public static void StopCoroutine(this MonoBehaviour _behaviour, ref Coroutine _routine)
    {
        if (_routine != null)
        {
            _behaviour.StopCoroutine(_routine);
            _routine = null;
        }
    }

    public static T GetRandom<T>(this T[] _array)
    {
        return _array[UnityEngine.Random.Range(0, _array.Length)];
    }

    public static T First<T>(this List<T> _list)
    {
        return _list[0];
    }

    public static void Execute(this Action _action)
    {
        if (_action != null)
        {
            _action();
        }
    }

    /// <summary>
    /// X and Z of _vector, each times a random factor in [_min, _max]; Y is zero.
    /// </summary>
    public static Vector3 RandomXZ(this Vector3 _vector, float _min, float _max)
    {
        return new Vector3(_vector.x * UnityEngine.Random.Range(_min, _max), 0, _vector.z * UnityEngine.Random.Range(_min, _max));
    }

    public static Vector3 RandomXYZ(this Vector3 _vector, float _min, float _max)
    {
        return new Vector3(_vector.x * UnityEngine.Random.Range(_min, _max), _vector.y * UnityEngine.Random.Range(_min, _max), _vector.z * UnityEngine.Random.Range(_min, _max));
    }
}
