/*
 * Builds the demo's whole scene in code: an item database, the player and a railway entity, the
 * camera, GUI windows, a train with wagons and task bubbles, the railway desk, a steamship, an
 * area with its fence switcher, and a pet with its tent view. Make creates every object, and Set
 * fills serialized fields through reflection, including private ones. Objects whose scripts need
 * wired fields are created inactive and switched on only after the wiring is done. Templates and
 * prefabs stay inactive. Start must run after the constructor, and Program drives the scene from
 * there.
 */
using System;
using System.Reflection;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the scene built in code as a scene file would hold it. Templates and
/// prefabs lie inactive; the desk stays closed until it is opened.
/// </summary>
public class DemoScene
{
    /// <summary>
    /// These are the item ids used across the demo. Exp is also registered below as the database's
    /// expId.
    /// </summary>
    public const int Wood = 1, Stone = 2, Food = 3, Bone = 4, Exp = 9;
    public readonly Player Player = new Player();
    public readonly Transform Map;
    public readonly GUIManager Gui;
    public readonly WindowBackground Backdrop;
    public readonly WindowWithMob MobWindow;
    public readonly UITamePets Tame;
    public readonly UIProgressInterface Progress;
    public readonly Train Train;
    public readonly Carriage[] Wagons = new Carriage[3];
    public readonly RailwayDeskController Desk;
    public readonly Image[] Ticks;
    public readonly GUIList Rewards;
    public readonly Steamship Ship;
    public readonly Area Area;
    public readonly EntityModeSwitcher Switcher;
    public readonly SoaringText LevelText;
    public readonly GameObject PetPrefab;
    public readonly EntityData PetData = ScriptableObject.CreateInstance<EntityData>();
    public readonly EntityPet Pet;

    public DemoScene()
    {
        ItemDatabase.instance = new ItemDatabase { expId = Exp };
        foreach (var id in new[] { Wood, Stone, Food, Bone, Exp })
        {
            // Every id gets an entry so icon lookups find one. Each sprite is named by its id, so
            // Food gets "item3".
            ItemDatabase.instance[id] = new ItemData { icon = new Sprite { name = "item" + id } };
        }
        // The railway's two orders, 3 wood and 2 stone, become the train's requests, one for each
        // order. Program later gives exactly these amounts before paying the first two wagons.
        Player.Entities.Add(new EntityRailway(new[] { new Item(Wood, 3), new Item(Stone, 2) }) { IsRepaired = true });
        // ClaimDropAll and TakeRewards pay into Player.Current, so it must point at this player.
        Player.Current = Player.Active = Player;
        Player.level = 1;
        Player.Quests.ShipIsRepaired = true;
        Make<Camera>("Camera").gameObject.AddComponent<GameCamera>();
        Camera.main.gameObject.AddComponent<FakeOrthoCamera>();
        Map = Make<Transform>("Map");

        Gui = Make<GUIManager>("GUI");
        Backdrop = Make<WindowBackground>("Backdrop", Gui.transform, false);
        Backdrop.gameObject.AddComponent<Image>();
        Backdrop.gameObject.AddComponent<TweenAlpha>();
        Make<Image>("Hud", Gui.transform);
        MobWindow = Make<WindowWithMob>("MobWindow", Gui.transform, false);
        // This is the mob template. It gets its components and a Tail child, then it is
        // deactivated so it stays a prefab for the window.
        var mob = new GameObject("Fox", typeof(UnitAppearance), typeof(Billboard), typeof(YardUnit), typeof(BoxCollider), typeof(ClickerObject), typeof(Animator));
        Make<Transform>("Tail", mob.transform);
        mob.SetActive(false);
        Set(MobWindow, "mobPrefab", mob);
        Set(MobWindow, "mobParent", Make<Transform>("MobParent", MobWindow.transform).gameObject);
        Tame = Make<UITamePets>("TameWindow", Gui.transform, false);
        Tame.Picture = Make<Image>("Picture", Tame.transform);
        Tame.Title = Make<Text>("Title", Tame.transform);
        Tame.Cost = MakeList("Cost", Tame.transform);
        Progress = Make<UIProgressInterface>("ProgressWindow", Gui.transform, false);
        LevelText = Make<SoaringText>("SoaringText", Gui.transform);
        LevelText.Label = Make<Text>("Label", LevelText.transform);

        // The train is created inactive so its scripts wake only after its path and wagons are
        // set. It is activated at the end of this block.
        Train = Make<Train>("Train", Map, false);
        // This makes two nodes, at x = -10 and x = 0.
        Train.path = MakePath(-10, 0);
        Train.speed = 10;
        for (int i = 0; i < Wagons.Length; i++)
        {
            Wagons[i] = Make<Carriage>("Wagon" + i, Train.transform);
            Wagons[i].MyAnimator = Wagons[i].gameObject.AddComponent<Animator>();
            Set(Wagons[i], "imageGold", new GameObject("Gold"));
            // Each bubble stays inactive. Program reads its count text from wagons 0 and 1.
            var bubble = Make<TaskBubble>("Bubble", Wagons[i].transform, false);
            bubble.CountText = Make<Text>("Count", bubble.transform);
            bubble.ItemImage = Make<Image>("Icon", bubble.transform);
            Set(bubble, "myAnimation", bubble.gameObject.AddComponent<Animation>());
            Set(Wagons[i], "bubble", bubble);
        }
        Train.gameObject.SetActive(true);
        Desk = Make<RailwayDeskController>("Desk", Gui.transform, false);
        // There are two ticks, one for each ordered wagon. They start disabled, and Program prints
        // their state after paying.
        Ticks = new[] { Make<Image>("Tick0", Desk.transform), Make<Image>("Tick1", Desk.transform) };
        Ticks[0].enabled = Ticks[1].enabled = false;
        Set(Desk, "doneCarriages", Ticks);
        Rewards = MakeList("Rewards", Desk.transform);
        Set(Desk, "rewards", Rewards);
        Desk.Presents = new[] { Make<Present>("Gift0", Desk.transform), Make<Present>("Gift1", Desk.transform) };

        // The ship stays inactive until its collider, animator, paths and speeds are set by the
        // lines below.
        Ship = Make<Steamship>("Ship", Map, false);
        Ship.gameObject.AddComponent<BoxCollider>();
        Ship.myAnimator = Ship.gameObject.AddComponent<Animator>();
        Ship.path = MakePath(20, 0);
        // This makes three nodes, at x = 0, 10 and 20.
        Set(Ship, "path2", MakePath(0, 10, 20));
        Set(Ship, "pathLocked", MakePath(0, 10, 20));
        Set(Ship, "pathSpeedUp", MakePath(5, 0));
        Set(Ship, "smokeAnim", new GameObject("Smoke"));
        Set(Ship, "defaultSpeed", 10f);
        Set(Ship, "speedUpSpeed", 50f);
        Ship.gameObject.SetActive(true);

        // The manager stays inactive so that AreaManager's Awake, on activation below, finds
        // Meadow among its children and gives it index 0.
        var areas = Make<AreaManager>("Areas", Map, false);
        Area = Make<Area>("Meadow", areas.transform);
        // This is above the player's level 1 set earlier. Program raises the player to level 5
        // before tapping the pet again.
        Area.Level = 3;
        Switcher = Make<EntityModeSwitcher>("Fences", Area.transform);
        // There are two modes: index 0 holds the Locked object, and index 1 holds the Open one.
        Switcher.ModeObjects = new[] { new EntityModeSwitcher.ObjectArray { Objects = new[] { new GameObject("Locked") } }, new EntityModeSwitcher.ObjectArray { Objects = new[] { new GameObject("Open") } } };
        // The listener is kept inactive until its Area and Switcher are assigned.
        var listener = Make<EntityModeSwitcherArea>("Switch", Area.transform, false);
        listener.Area = Area;
        listener.Switcher = Switcher;
        listener.gameObject.SetActive(true);
        areas.gameObject.SetActive(true);

        // This is an inactive prefab. CreateView copies it, inits each IEntityView on the copy,
        // then activates it.
        PetPrefab = MakeTentView();
        PetData.name = "Fox";
        PetData.icon = new Sprite { name = "fox" };
        // TryRepair reads this size for the tent once the repair cost is paid.
        PetData.values["size"] = new Vector3(2, 1, 2);
        // Build passes BuiltView to ShowView, which copies it to where the current view stands. It
        // is kept inactive as a template.
        Pet = new EntityPet { Data = PetData, BuiltView = new GameObject("TamedFox") };
        Pet.BuiltView.SetActive(false);
        // This lets Program's Tap fall back to ComponentMapObjectData.Select for the pet.
        Pet.Components.Add(new ComponentMapObjectData());
        // The recipe needs level 2, costs 2 food, runs for 3 seconds and drops 1 bone. Program
        // pays the food and then runs 3.1 seconds, so the job has time to finish.
        Pet.GetData<ComponentJobQueueData>().Settings.RecipeList.Add(new Recipe { Level = 2, Time = 3, Components = { new Item(Food, 2) }, Drop = { new Item(Bone, 1) } });
        Pet.CreateView(PetPrefab, Map);
    }

    /// <summary>
    /// The first frame, then the player's load as the game raises it.
    /// </summary>
    public void Start()
    {
        Engine.Step(0.05f);
        Player.Load(Player, true);
    }

    GUIList MakeList(string _name, Transform _parent)
    {
        var list = Make<GUIList>(_name, _parent);
        // The template is inactive, so it only serves as the model for the list's entries. Program
        // reads its Count text.
        var template = Make<ItemPrefab>("Item", list.transform, false);
        template.Icon = Make<Image>("Icon", template.transform);
        template.Count = Make<Text>("Count", template.transform);
        list.Template = template;
        return list;
    }

    BezierPath MakePath(params float[] _xs)
    {
        var path = Make<BezierPath>("Path", Map);
        // The lambda ignores each value. ConvertAll only makes one node per x, and the loop below
        // positions the nodes.
        path.nodes = Array.ConvertAll(_xs, x => Make<Transform>("Node", path.transform));
        for (int i = 0; i < _xs.Length; i++)
        {
            // Every node lies on the x axis, so MakePath(0, 10, 20) gives nodes at (0,0,0),
            // (10,0,0) and (20,0,0).
            path.nodes[i].position = new Vector3(_xs[i], 0, 0);
        }
        return path;
    }

    /// <summary>
    /// The pet's view: a sprite and a tent that is not put up yet.
    /// </summary>
    public static GameObject MakeTentView()
    {
        // The root has no parent and is inactive, so it serves as the prefab that ShowView copies.
        var tent = Make<TentGenerator>("PetView", null, false);
        Set(tent.gameObject.AddComponent<HouseView>(), "TargetImage", Make<SpriteRenderer>("Image", tent.transform));
        tent.Shine = Make<SpriteRenderer>("Shine", tent.transform, false);
        tent.ShinePart = Make<SpriteRenderer>("ShinePart", tent.transform, false);
        tent.BoomEffect = Make<SpriteRenderer>("Boom", tent.transform, false);
        tent.DustEffect = Make<ParticleSystem>("Dust", tent.transform);
        tent.timerBubble = Make<Transform>("Timer", tent.transform);
        // The shadow box is a separate object with no parent, not a child of the tent.
        tent.ShadowBox = Make<MeshRenderer>("Box", null, false).gameObject;
        tent.ShadowBox.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        return tent.gameObject;
    }

    public static T Make<T>(string _name, Transform _parent = null, bool _active = true) where T : Component
    {
        var go = new GameObject(_name, typeof(RectTransform));
        // The active flag is set before parenting. An inactive object's added scripts therefore
        // wait for a later SetActive(true).
        go.SetActive(_active);
        // Passing false keeps the local values instead of preserving the world position.
        go.transform.SetParent(_parent, false);
        // When T is Transform or RectTransform, the existing component is returned instead of a
        // second one being added.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// Sets a serialized field, as the scene file does.
    /// </summary>
    public static void Set(object _target, string _field, object _value)
    {
        // The search starts at the runtime type and walks up the base types. This is needed
        // because GetField with NonPublic does not return private fields declared in a base class.
        for (var type = _target.GetType(); ; type = type.BaseType)
        {
            var field = type.GetField(_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(_target, _value);
                return;
            }
        }
    }
}
