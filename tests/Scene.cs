using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the example's scene on an empty engine.
/// </summary>
public abstract class Scene : IDisposable
{
    protected readonly DemoScene scene;

    protected Scene()
    {
        Engine.Clear();
        Engine.IsPlaying = true;
        scene = new DemoScene();
    }

    public void Dispose()
    {
        Engine.Clear();
    }
}
