/*
 * Tests entity views made from the Scene fixture's pet prefab and data. These cover icon choice
 * and flipping in house views, a Spine skeleton asset passed from entity data, a tent's build,
 * drop and burst sequence, and taming a pet one tap at a time. Engine.Run advances time. Parts
 * counts the child sprite renderers named "part", which shows how much of a structure is visible.
 */
using System;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using UnityEngine;
using Xunit;

public class EntityTests : Scene
{
    /// <summary>
    /// Implements TentGenerator.ITent, so a test can raise the confirm and final-click events by
    /// hand and count the Build calls.
    /// </summary>
    class Tent : EntityBase, TentGenerator.ITent
    {
        public event Action<bool> OnConfirm;
        public event Action OnFinalClick;
        public int Builds;
        public void Build() { Builds++; }
        public void Confirm() { OnConfirm(true); }
        public void FinalClick() { OnFinalClick?.Invoke(); }
    }

    static SpriteRenderer[] Parts(GameObject _view, bool _all)
    {
        // With _all true, inactive renderers are counted too. Comparing the two counts shows how
        // many parts are hidden.
        return _view.GetComponentsInChildren<SpriteRenderer>(_all).Where(r => r.name == "part").ToArray();
    }

    [Fact]
    public void ViewsShowIconsFlipAndTakeTheSkeleton()
    {
        var prefab = scene.PetPrefab;
        var data = scene.PetData;
        var map = scene.Map;
        var view = new EntityBase { Data = data }.CreateView(prefab, map).GetComponent<HouseView>();
        Assert.Same(data.icon, view.Image);
        var built = ScriptableObject.CreateInstance<EntityData>();
        built.icon = new Sprite();
        // An EntityBuilder's view shows the icon of the entity being built, not the icon of its
        // own Data.
        Assert.Same(built.icon, new EntityBuilder { Data = data, Entity = built }.CreateView(prefab, map).GetComponent<HouseView>().Image);

        var image = view.GetComponentsInChildren<SpriteRenderer>()[0].transform;
        image.localScale = new Vector3(2, 2, 2);
        // Flipping sets x to -1 and the other axes to 1, whatever the earlier scale was: a scale
        // of 2 becomes (-1, 1, 1), and unflipping gives (1, 1, 1).
        view.SetFlip(true);
        Assert.Equal(new Vector3(-1, 1, 1), image.localScale);
        view.SetFlip(false);
        Assert.Equal(Vector3.one, image.localScale);

        // The prefab's SkeletonHandle points at its own SkeletonAnimation, and the data's "skel"
        // value is the asset the new view's skeleton must end up using.
        var skeletonPrefab = DemoScene.Make<SkeletonAnimation>("Spine", null, false);
        skeletonPrefab.gameObject.AddComponent<SkeletonHandle>().Skeleton = skeletonPrefab;
        var asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        data.values["skel"] = asset;
        var skeleton = new EntityBase { Data = data }.CreateView(skeletonPrefab.gameObject, map).GetComponent<SkeletonAnimation>();
        Assert.Same(asset, skeleton.skeletonDataAsset);
        Assert.Same(asset, skeleton.skeleton.Data);
    }

    [Fact]
    public void TentIsBuiltDroppedAndBurstIntoTheStructure()
    {
        var owner = new Tent { Data = scene.PetData };
        var view = owner.CreateView(scene.PetPrefab, scene.Map);
        var tent = view.GetComponent<TentGenerator>();
        tent.Size = new Vector3(2.3f, 1.5f, 0);
        // A width of 2.3 comes back as 3, a height of 1.5 is kept, and a depth of 0 comes back as
        // 1.
        Assert.Equal(new Vector3(3, 1.5f, 1), tent.Size);
        // All 10 parts exist, but only 5 are active before the ribbon is shown.
        Assert.Equal(10, Parts(view, true).Length);
        Assert.Equal(5, Parts(view, false).Length);
        Assert.True(tent.timerBubble.gameObject.activeSelf);

        var holder = view.GetComponentsInChildren<Transform>().First(t => t.name == "holder");
        var rest = holder.localPosition;
        // Confirming starts a drop on the holder. At 0.1 s the holder has moved, and after a
        // further second it is back at rest.
        owner.Confirm();
        Engine.Run(0.1f);
        Assert.NotEqual(rest, holder.localPosition);
        Engine.Run(1f);
        Assert.Equal(rest, holder.localPosition);

        tent.RibbonVisible = true;
        Assert.Equal(10, Parts(view, false).Length);
        Assert.False(tent.timerBubble.gameObject.activeSelf);
        // Two clicks before the 8-second run and one click after it add up to a single Build. A
        // Unity-style null check then reports the view as destroyed.
        owner.FinalClick();
        owner.FinalClick();
        Engine.Run(8f);
        owner.FinalClick();
        Assert.Equal(1, owner.Builds);
        Assert.True(view == null);
    }

    [Fact]
    public void PetIsTamedTapByTap()
    {
        var pet = scene.Pet;
        var player = scene.Player;
        var area = scene.Area;
        var tame = scene.Tame;
        var level = scene.LevelText;
        var view = pet.ViewObject;
        var select = pet.GetData<ComponentMapObjectData>();
        scene.Start();

        Assert.True(select.Select());
        // The first tap selects the pet, makes its area active in AreaManager and in the GUI, and
        // shows level "3".
        Assert.Equal((area, area, "3"), (AreaManager.instance.ActiveArea, scene.Gui.SelectedArea, level.Label.text));
        area.Unlocked = true;
        level.Label.text = "";
        // After clearing the label, a second tap writes "3" again, but the tame panel stays hidden
        // at the current player level.
        select.Select();
        Assert.Equal("3", level.Label.text);
        Assert.False(tame.gameObject.activeSelf);

        // At player level 5 the next tap opens the tame panel. It shows the pet icon, "Fox" and a
        // cost of 2.
        Player.level = 5;
        select.Select();
        Assert.True(tame.gameObject.activeSelf);
        Assert.Equal((scene.PetData.icon, "Fox", "2"), (tame.Picture.sprite, tame.Title.text, tame.Cost.getElement(0).GetComponent<ItemPrefab>().Count.text));
        player.Items.Add(DemoScene.Food, 3);
        // Taming with 3 food spends 2 of them, leaving 1, and starts repairing with only 5 of the
        // 10 parts shown.
        tame.Tame();
        Assert.Equal(1, player.Items.ItemCount(DemoScene.Food));
        Assert.True(pet.IsRepairing);
        Assert.Equal(5, Parts(view, false).Length);

        // While the pet is repairing, a tap returns false and opens the progress panel for this
        // pet.
        Assert.False(select.Select());
        Assert.Same(pet, scene.Progress.Entity);
        Assert.True(scene.Progress.gameObject.activeSelf);
        // After 3.1 s all 10 parts are shown.
        Engine.Run(3.1f);
        Assert.Equal(10, Parts(view, false).Length);

        select.Select();
        select.Select();
        // These two taps give one bone.
        Assert.Equal(1, player.Items.ItemCount(DemoScene.Bone));
        // After 8 s the old view is destroyed and replaced by a view named "TamedFox(Clone)", and
        // repairing has ended.
        Engine.Run(8f);
        Assert.True(view == null);
        Assert.Equal("TamedFox(Clone)", pet.ViewObject.name);
        Assert.False(pet.IsRepairing);
    }
}
