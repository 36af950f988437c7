using System.Collections;
using UnityEngine;

/// <summary>
/// A unit's look; its animation loop plays the idle state every few seconds.
/// </summary>
public class UnitAppearance : MonoBehaviour
{
    public const float LoopTime = 2f;

    /// <summary>
    /// Starts _appearance's loop on _host, stopping the one in _routine first.
    /// </summary>
    public static void StartAnimationLoop(UnitAppearance _appearance, MonoBehaviour _host, ref Coroutine _routine)
    {
        _host.StopCoroutine(ref _routine);
        if (_appearance != null)
        {
            _routine = _host.StartCoroutine(_appearance.AnimationLoop());
        }
    }

    IEnumerator AnimationLoop()
    {
        var animator = GetComponent<Animator>();
        while (animator != null)
        {
            animator.CrossFade("Idle", 0.2f);
            yield return new WaitForSeconds(LoopTime);
        }
    }
}
