/*
 * Builds and starts the demo scene, then walks through four scenarios in order: train requests and
 * reward, ship send and summon, taming the pet in a locked and then unlocked area, and opening and
 * dismissing a mob window. Engine.Run advances time between steps, and the state is printed after
 * each one. Tap stands in for input, choosing how to deliver a tap by what the target implements.
 * Each step relies on the items and state left by the steps before it.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Builds the scene, runs frames and delivers taps as the engine would, printing what the scripts
/// did at each step.
/// </summary>
public static class Program
{
    /// <summary>
    /// This field is shared by Count and Main, and Main sets it once at its start.
    /// </summary>
    static DemoScene scene;

    static int Count(int _id)
    {
        return scene.Player.Items.ItemCount(_id);
    }

    static void Tap(object _target)
    {
        // The order matters: IClickable wins over a pointer handler. Anything else is cast to an
        // entity, so a target of another type throws at the cast. An entity without
        // ComponentMapObjectData fails on the null result.
        if (_target is IClickable)
        {
            ((IClickable)_target).OnTap();
        }
        else if (_target is IPointerClickHandler)
        {
            ((IPointerClickHandler)_target).OnPointerClick(new PointerEventData());
        }
        else
        {
            ((Mimenia.SDK.Entities.EntityBase)_target).GetData<Mimenia.SDK.Entities.ComponentMapObjectData>().Select();
        }
    }

    public static void Main()
    {
        scene = new DemoScene();
        var player = scene.Player;
        scene.Start();
        Console.WriteLine("Camera: sort " + Camera.main.transparencySortMode + ", FakeOrthoCamera left: " + (Camera.main.GetComponent<FakeOrthoCamera>() != null));

        scene.Desk.gameObject.SetActive(true);
        Engine.Run(1.1f);
        Console.WriteLine("Train back at " + scene.Train.transform.position + ": wagons ask " + scene.Wagons[0].GetComponentsInChildren<TaskBubble>()[0].CountText.text + " and " + scene.Wagons[1].GetComponentsInChildren<TaskBubble>()[0].CountText.text + "; desk lists " + scene.Rewards.GetComponentsInChildren<Mimenia.SDK.Items.ItemPrefab>()[0].Count.text + " exp");
        // This gives exactly the two orders set in DemoScene, 3 wood and 2 stone, before the first
        // two wagons are tapped.
        player.Items.Add(DemoScene.Wood, 3);
        player.Items.Add(DemoScene.Stone, 2);
        Tap(scene.Wagons[0]);
        Tap(scene.Wagons[1]);
        Console.WriteLine("Wagons paid: wood " + Count(DemoScene.Wood) + ", stone " + Count(DemoScene.Stone) + ", ticks " + scene.Ticks[0].enabled + " " + scene.Ticks[1].enabled);
        Tap(scene.Wagons[2]);
        Console.WriteLine("Reward claimed: exp " + Count(DemoScene.Exp) + ", train available " + scene.Train.available);

        scene.Ship.SendShip();
        Engine.Run(2.1f);
        Console.WriteLine("Ship sent: at " + scene.Ship.transform.position + ", available " + scene.Ship.available);
        scene.Ship.SummonShip(() => Console.WriteLine("Ship returned"), true);
        Engine.Run(0.2f);
        Console.WriteLine("Ship called back: at " + scene.Ship.transform.position + ", available " + scene.Ship.available);

        Tap(scene.Pet);
        Console.WriteLine("Pet tapped in a locked area: area " + AreaManager.instance.ActiveArea.name + " selected, needs level " + scene.LevelText.Label.text);
        // Setting Unlocked raises OnUnlocked only when the value changes.
        scene.Area.Unlocked = true;
        Player.level = 5;
        Console.WriteLine("Area unlocked: fence mode " + scene.Switcher.Mode);
        Tap(scene.Pet);
        Console.WriteLine("Tame window open: " + scene.Tame.gameObject.activeSelf + ", " + scene.Tame.Title.text + " costs " + scene.Tame.Cost.getElement(0).GetComponent<Mimenia.SDK.Items.ItemPrefab>().Count.text + " food");
        // Two food is the pet recipe's cost, which Tame pays.
        player.Items.Add(DemoScene.Food, 2);
        scene.Tame.Tame();
        Tap(scene.Pet);
        Console.WriteLine("Taming: food " + Count(DemoScene.Food) + ", progress window open " + scene.Progress.gameObject.activeSelf);
        // Running 3.1 seconds passes the recipe's 3-second job time.
        Engine.Run(3.1f);
        Tap(scene.Pet);
        Engine.Run(8f);
        Console.WriteLine("Tent opened: bones " + Count(DemoScene.Bone) + ", pet view " + scene.Pet.ViewObject.name);

        WindowBase.Open<WindowWithMob>().ShowMob();
        Console.WriteLine("Window open: " + scene.MobWindow.gameObject.activeSelf + ", backdrop alpha " + scene.Backdrop.GetComponent<UnityEngine.UI.Image>().color.a);
        Tap(scene.Backdrop);
        Engine.Run(0.3f);
        Console.WriteLine("Backdrop tapped: window open " + scene.MobWindow.gameObject.activeSelf + ", backdrop shown " + scene.Backdrop.GetComponent<UnityEngine.UI.Image>().enabled);
    }
}
