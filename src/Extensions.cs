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
}
