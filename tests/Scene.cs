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

    /// <summary>
    /// Sets a serialized field, as the scene file would.
    /// </summary>
    protected static void Set(object _target, string _field, object _value)
    {
        for (var type = _target.GetType(); ; type = type.BaseType)
        {
            var field = type.GetField(_field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(_target, _value);
                return;
            }
        }
    }
}
