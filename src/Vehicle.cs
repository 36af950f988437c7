/*
 * Moves its object along a path with iTween: Set stops any running tween, PathBegin marks the
 * vehicle unavailable and turns its collider off, and PathDone reverses both and raises onReturn.
 * ToggleWiggle runs a coroutine that rocks the object about its local Z axis.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Travels a path: unavailable and unclickable on its way, available again when back.
/// </summary>
public class Vehicle : MonoBehaviour
{
    public delegate void EventHandler();
    public event EventHandler onReturn;
    /// <summary>
    /// A handler of onReturn that is removed after the next return.
    /// </summary>
    public EventHandler onReturnOnce;
    public BezierPath path;
    public float speed = 1f;
    public bool available = true;
    public Collider collider;
    Coroutine wiggle;

    public virtual bool unlocked
    {
        get
        {
            return true;
        }
    }

    protected virtual void Awake()
    {
        collider = GetComponent<Collider>();
    }

    protected virtual void Start()
    {
    }

    protected virtual void Set(Transform[] currentPath)
    {
        iTween.Stop(gameObject);
        PathBegin();
        // iTween calls PathDone by name on this object when the move ends, so renaming that method
        // means the return never happens.
        iTween.MoveTo(gameObject, iTween.Hash("path", currentPath, "speed", speed, "oncomplete", "PathDone"));
    }

    protected virtual void PathBegin()
    {
        available = false;
        if (collider != null)
        {
            collider.enabled = false;
        }
    }

    protected virtual void PathDone()
    {
        available = true;
        if (collider != null)
        {
            collider.enabled = true;
        }
        OnReturn();
    }

    protected void OnReturn()
    {
        if (onReturn != null)
        {
            onReturn();
        }
        // onReturnOnce is only unsubscribed here, after the event has fired, so to run once it
        // must also have been added to onReturn.
        if (onReturnOnce != null)
        {
            onReturn -= onReturnOnce;
            onReturnOnce = null;
        }
    }

    /// <summary>
    /// Starts or stops a gentle rocking on the spot.
    /// </summary>
    public void ToggleWiggle(bool _on)
    {
        this.StopCoroutine(ref wiggle);
        if (_on)
        {
            wiggle = StartCoroutine(Wiggle());
        }
    }

    IEnumerator Wiggle()
    {
        var rest = transform.localRotation;
        for (float time = 0; ; time += Time.deltaTime)
        {
            // Rocks up to 3 degrees each way with a period of pi seconds: at time 0.785 s the sine
            // is 1, giving 3 degrees.
            transform.localRotation = rest * Quaternion.Euler(0, 0, Mathf.Sin(time * 2) * 3);
            yield return null;
        }
    }
}
