using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scene in code on an empty engine.
/// </summary>
public abstract class Scene : IDisposable
{
    protected Scene()
    {
        Engine.Clear();
        Engine.IsPlaying = true;
    }

    public void Dispose()
    {
        Engine.Clear();
    }

    protected static T Make<T>(string _name, Transform _parent = null, bool _active = true) where T : Component
    {
        var go = new GameObject(_name, typeof(RectTransform));
        go.SetActive(_active);
        go.transform.SetParent(_parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }
}
