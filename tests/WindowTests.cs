/*
 * Exercises the GUI window layer: the WindowSettings flag helpers, the shared backdrop placed just
 * behind the top open window and closing windows on tap, and the single mob preview a window can
 * show.
 */
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Settings = Mimenia.SDK.GUI.WindowBase.WindowSettings;

public class WindowTests : Scene
{
    [Fact]
    public void FlagTestsReadTheirOwnBit()
    {
        // With 63 all six helpers are true; the two-flag mask then shows each helper reads only
        // its own bit.
        var all = (Settings)63;
        Assert.True(all.IsManualCloseOnly() && all.IsNoCloseallOnOpen() && all.IsHideDarkBack() && all.IsTransparentBack() && all.IsHideMainUI() && all.ForcedCloseAllWindows());
        var mask = Settings.HideDarkBack | Settings.HideMainUI;
        Assert.Equal(new[] { false, false, true, false, true, false }, new[] { mask.IsManualCloseOnly(), mask.IsNoCloseallOnOpen(), mask.IsHideDarkBack(), mask.IsTransparentBack(), mask.IsHideMainUI(), mask.ForcedCloseAllWindows() });
    }

    [Fact]
    public void BackdropShowsBehindWindowAndClosesAllOnTap()
    {
        var window = scene.MobWindow;
        var backdrop = scene.Backdrop;
        var image = backdrop.GetComponent<Image>();
        // The progress window hides the dark back; WindowWithMob, opened last, sits directly above
        // the backdrop, which is black at alpha 0.4.
        scene.Progress.settings = Settings.HideDarkBack;
        WindowBase.Open<UIProgressInterface>();
        WindowBase.Open<UITamePets>();
        WindowBase.Open<WindowWithMob>();
        Assert.True(window.gameObject.activeSelf && backdrop.gameObject.activeSelf && image.enabled);
        Assert.Equal(window.transform.GetSiblingIndex() - 1, backdrop.transform.GetSiblingIndex());
        Assert.Equal((0f, 0.4f), (image.color.r, image.color.a));

        // A tap closes the window, but the image stays enabled until about 0.3 s later.
        backdrop.OnPointerClick(new PointerEventData());
        Assert.False(window.gameObject.activeSelf);
        Engine.Run(0.3f);
        Assert.False(image.enabled);

        // TransparentBack keeps the backdrop enabled at alpha 0, while HideDarkBack leaves it
        // disabled.
        window.settings = Settings.TransparentBack;
        WindowBase.Open<WindowWithMob>();
        Assert.True(image.enabled);
        Assert.Equal(0f, image.color.a);
        window.OnClose();
        Engine.Run(0.3f);
        window.settings = Settings.HideDarkBack;
        WindowBase.Open<WindowWithMob>();
        Engine.Run(0.3f);
        Assert.False(image.enabled);

        // With a road editor open, the backdrop tap goes to it as a point and the window stays
        // open.
        window.settings = Settings.None;
        WindowBase.Open<WindowWithMob>();
        var roads = DemoScene.Make<UIRoadEditInterface>("Roads", scene.Gui.transform);
        backdrop.OnPointerClick(new PointerEventData { position = new Vector2(3, 4) });
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal(new Vector2(3, 4), Assert.Single(roads.Points));
    }

    [Fact]
    public void ShowMobMakesOnePreviewOnTheUiLayer()
    {
        var window = WindowBase.Open<WindowWithMob>();
        // Calling ShowMob twice still leaves one preview named Fox, all on layer 5 with its unit,
        // billboard, collider and clicker disabled; closing the window hides it.
        window.ShowMob();
        window.ShowMob();
        var mob = Assert.Single(window.GetComponentsInChildren<UnitAppearance>(true)).gameObject;
        Assert.Equal("Fox", mob.name);
        Assert.True(mob.activeSelf);
        Assert.All(mob.GetComponentsInChildren<Transform>(true), t => Assert.Equal(5, t.gameObject.layer));
        Assert.False(mob.GetComponent<YardUnit>().enabled || mob.GetComponent<Billboard>().enabled || mob.GetComponent<BoxCollider>().enabled || mob.GetComponent<ClickerObject>().enabled);

        window.OnClose();
        Assert.False(mob.activeSelf);
    }
}
