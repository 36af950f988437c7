using System;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EntityTests : Scene
{
    class Tent : EntityBase, TentGenerator.ITent
    {
        public event Action<bool> OnConfirm;
        public event Action OnFinalClick;
        public int Builds;
        public void Build() { Builds++; }
        public void Confirm() { OnConfirm(true); }
        public void FinalClick() { OnFinalClick?.Invoke(); }
    }

    readonly Sprite icon = new Sprite();
    readonly EntityData data = ScriptableObject.CreateInstance<EntityData>();
    readonly Transform map;

    public EntityTests()
    {
        Make<Camera>("Camera").gameObject.AddComponent<GameCamera>();
        map = Make<Transform>("Map");
        data.name = "Fox";
        data.icon = icon;
    }

    /// <summary>
    /// An inactive view with a HouseView and a TentGenerator, as the pet's prefab.
    /// </summary>
    GameObject MakeTentView()
    {
        var tent = Make<TentGenerator>("TentView", null, false);
        var image = Make<SpriteRenderer>("Image", tent.transform);
        Set(tent.gameObject.AddComponent<HouseView>(), "TargetImage", image);
        tent.Shine = Make<SpriteRenderer>("Shine", tent.transform, false);
        tent.ShinePart = Make<SpriteRenderer>("ShinePart", tent.transform, false);
        tent.BoomEffect = Make<SpriteRenderer>("Boom", tent.transform, false);
        tent.DustEffect = Make<ParticleSystem>("Dust", tent.transform);
        tent.timerBubble = Make<Transform>("Timer", tent.transform);
        tent.ShadowBox = Make<MeshRenderer>("Box", null, false).gameObject;
        tent.ShadowBox.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        return tent.gameObject;
    }

    static SpriteRenderer[] Parts(GameObject _view, bool _all)
    {
        return _view.GetComponentsInChildren<SpriteRenderer>(_all).Where(r => r.name == "part").ToArray();
    }

    [Fact]
    public void ViewsShowIconsFlipAndTakeTheSkeleton()
    {
        var prefab = MakeTentView();
        var view = new EntityBase { Data = data }.CreateView(prefab, map).GetComponent<HouseView>();
        Assert.Same(icon, view.Image);
        var built = ScriptableObject.CreateInstance<EntityData>();
        built.icon = new Sprite();
        Assert.Same(built.icon, new EntityBuilder { Data = data, Entity = built }.CreateView(prefab, map).GetComponent<HouseView>().Image);

        var image = view.GetComponentsInChildren<SpriteRenderer>()[0].transform;
        image.localScale = new Vector3(2, 2, 2);
        view.SetFlip(true);
        Assert.Equal(new Vector3(-1, 1, 1), image.localScale);
        view.SetFlip(false);
        Assert.Equal(Vector3.one, image.localScale);

        var skeletonPrefab = Make<SkeletonAnimation>("Spine", null, false);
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
        var owner = new Tent { Data = data };
        var view = owner.CreateView(MakeTentView(), map);
        var tent = view.GetComponent<TentGenerator>();
        tent.Size = new Vector3(2.3f, 1.5f, 0);
        Assert.Equal(new Vector3(3, 1.5f, 1), tent.Size);
        Assert.Equal(10, Parts(view, true).Length);
        Assert.Equal(5, Parts(view, false).Length);
        Assert.True(tent.timerBubble.gameObject.activeSelf);

        var holder = view.GetComponentsInChildren<Transform>().First(t => t.name == "holder");
        var rest = holder.localPosition;
        owner.Confirm();
        Engine.Run(0.1f);
        Assert.NotEqual(rest, holder.localPosition);
        Engine.Run(1f);
        Assert.Equal(rest, holder.localPosition);

        tent.RibbonVisible = true;
        Assert.Equal(10, Parts(view, false).Length);
        Assert.False(tent.timerBubble.gameObject.activeSelf);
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
        const int Food = 1, Bone = 5;
        ItemDatabase.instance = new ItemDatabase { [Food] = new ItemData(), [Bone] = new ItemData() };
        var player = new Player();
        Player.Load(player, true);
        Player.level = 1;
        var gui = Make<GUIManager>("GUI");
        var backdrop = Make<WindowBackground>("Backdrop", gui.transform, false);
        backdrop.gameObject.AddComponent<Image>();
        backdrop.gameObject.AddComponent<TweenAlpha>();
        var tame = Make<UITamePets>("Tame", gui.transform, false);
        tame.Picture = Make<Image>("Picture", tame.transform);
        tame.Title = Make<Text>("Title", tame.transform);
        tame.Cost = Make<GUIList>("Cost", tame.transform);
        tame.Cost.Template = Make<ItemPrefab>("Item", tame.Cost.transform, false);
        tame.Cost.Template.GetComponent<ItemPrefab>().Icon = Make<Image>("Icon", tame.Cost.Template.transform);
        tame.Cost.Template.GetComponent<ItemPrefab>().Count = Make<Text>("Count", tame.Cost.Template.transform);
        var progress = Make<UIProgressInterface>("Progress", gui.transform, false);
        var areas = Make<AreaManager>("Areas", null, false);
        var area = Make<Area>("Meadow", areas.transform);
        area.Level = 3;
        areas.gameObject.SetActive(true);
        var level = Make<SoaringText>("Soaring");
        level.Label = Make<Text>("Label", level.transform);

        var pet = new EntityPet { Data = data, BuiltView = new GameObject("Tamed") };
        pet.BuiltView.SetActive(false);
        data.values["size"] = new Vector3(2, 1, 2);
        pet.Components.Add(new ComponentMapObjectData());
        var recipe = new Recipe { Level = 2, Time = 3, Components = { new Item(Food, 2) }, Drop = { new Item(Bone, 1) } };
        pet.GetData<ComponentJobQueueData>().Settings.RecipeList.Add(recipe);
        var view = pet.CreateView(MakeTentView(), map);
        var select = pet.GetData<ComponentMapObjectData>();

        Assert.True(select.Select());
        Assert.Equal((area, area, "3"), (AreaManager.instance.ActiveArea, gui.SelectedArea, level.Label.text));
        area.Unlocked = true;
        level.Label.text = "";
        select.Select();
        Assert.Equal("3", level.Label.text);
        Assert.False(tame.gameObject.activeSelf);

        Player.level = 5;
        select.Select();
        Assert.True(tame.gameObject.activeSelf);
        Assert.Equal((icon, "Fox", "2"), (tame.Picture.sprite, tame.Title.text, tame.Cost.getElement(0).GetComponent<ItemPrefab>().Count.text));
        player.Items.Add(Food, 3);
        tame.Tame();
        Assert.Equal(1, player.Items.ItemCount(Food));
        Assert.True(pet.IsRepairing);
        Assert.Equal(5, Parts(view, false).Length);

        Assert.False(select.Select());
        Assert.Same(pet, progress.Entity);
        Assert.True(progress.gameObject.activeSelf);
        Engine.Run(3.1f);
        Assert.Equal(10, Parts(view, false).Length);

        select.Select();
        select.Select();
        Assert.Equal(1, player.Items.ItemCount(Bone));
        Engine.Run(8f);
        Assert.True(view == null);
        Assert.Equal("Tamed(Clone)", pet.ViewObject.name);
        Assert.False(pet.IsRepairing);
    }
}
