/*
 * Tests three behaviours built on the Scene base class. A mode switcher activates only the objects
 * listed for its current mode. A camera component sets orthographic transparency sorting and
 * removes itself only while Engine.IsPlaying is true. An area listener maps its area's unlock
 * state to a switcher mode, but only while it is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BehaviourTests : Scene
{
    [Fact]
    public void ModeSwitcherShowsOnlyItsModeAndWarnsOnUnknownMode()
    {
        var switcher = new GameObject("switcher").AddComponent<EntityModeSwitcher>();
        var objects = new[] { new GameObject("a"), new GameObject("b"), new GameObject("c") };
        // Mode 0 holds a and a null slot, and mode 1 holds b and c, so switching must cope with an
        // empty entry.
        switcher.ModeObjects = new[]
        {
            new EntityModeSwitcher.ObjectArray { Objects = new[] { objects[0], null } },
            new EntityModeSwitcher.ObjectArray { Objects = new[] { objects[1], objects[2] } },
        };
        switcher.Mode = 1;
        // Choosing mode 1 turns a off and leaves b and c on.
        Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(objects, o => o.activeSelf));

        var warnings = new List<string>();
        Application.LogCallback log = (_text, _stack, _type) => { if (_type == LogType.Warning) warnings.Add(_text); };
        Application.logMessageReceived += log;
        // Mode 5 has no entry, so this sets off one warning and touches no object. Setting 5 again
        // after re-activating a adds no second warning and leaves a active.
        switcher.Mode = 5;
        objects[0].SetActive(true);
        switcher.Mode = 5;
        Application.logMessageReceived -= log;
        Assert.Equal(new[] { "Mode 5 is not specified." }, warnings);
        Assert.Equal(new[] { true, true, true }, System.Array.ConvertAll(objects, o => o.activeSelf));
    }

    [Fact]
    public void FakeOrthoCameraSetsSortingAndRemovesItselfOnlyInPlayMode()
    {
        var camera = new GameObject("camera").AddComponent<Camera>();
        camera.gameObject.AddComponent<FakeOrthoCamera>();
        Assert.Equal(TransparencySortMode.Orthographic, camera.transparencySortMode);
        Assert.Equal(DepthTextureMode.None, camera.depthTextureMode);
        Assert.Null(camera.GetComponent<FakeOrthoCamera>());

        // With play mode reported as off, the same component stays attached.
        Engine.IsPlaying = false;
        camera.gameObject.AddComponent<FakeOrthoCamera>();
        Assert.NotNull(camera.GetComponent<FakeOrthoCamera>());
    }

    [Fact]
    public void AreaUnlockSwitchesModeWhileEnabled()
    {
        var area = new GameObject("area").AddComponent<Area>();
        var switcher = new GameObject("switcher").AddComponent<EntityModeSwitcher>();
        var go = new GameObject("listener");
        // Area and Switcher are assigned while the object is inactive, so both are in place before
        // the component is enabled.
        go.SetActive(false);
        var listener = go.AddComponent<EntityModeSwitcherArea>();
        listener.Area = area;
        listener.Switcher = switcher;
        go.SetActive(true);
        area.Unlocked = true;
        Assert.Equal(1, switcher.Mode);
        area.Unlocked = false;
        Assert.Equal(0, switcher.Mode);
        // Once the listener is disabled, unlocking the area no longer changes the switcher's mode.
        listener.enabled = false;
        area.Unlocked = true;
        Assert.Equal(0, switcher.Mode);
    }
}
