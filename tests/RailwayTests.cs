/*
 * Drives the demo scene's train through whole rounds, with Engine.Run advancing time so the train
 * arrives. Task bubbles over wagons show held/needed counts of the requested item, and tapping a
 * wagon takes payment from the active player. Paying every requested wagon grants Exp and makes
 * the train unavailable. The desk marks paid wagons with ticks, lists rewards and shows gift
 * presents that pay out once and then hide.
 */
using Mimenia.SDK;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static DemoScene;

public class RailwayTests : Scene
{
    readonly Player player;
    readonly Train train;
    readonly IClickable[] taps;

    public RailwayTests()
    {
        player = scene.Player;
        train = scene.Train;
        taps = System.Array.ConvertAll(scene.Wagons, w => (IClickable)w);
    }

    TaskBubble Bubble(int _wagon)
    {
        // Inactive children are included because a bubble stays hidden until its wagon has a
        // request.
        return scene.Wagons[_wagon].GetComponentsInChildren<TaskBubble>(true)[0];
    }

    [Fact]
    public void BubbleShowsHasOfNeededAndFollowsThatItem()
    {
        var bubble = Bubble(0);
        player.Items.Add(Wood, 1);
        bubble.Init(new Item(Wood, 3));
        Assert.True(bubble.gameObject.activeSelf);
        // With 1 of 3 Wood the bubble reads "1/3" in BadColor; adding 2 more turns it into "3/3"
        // in GoodColor without another Init.
        Assert.Equal(("1/3", TaskBubble.BadColor), (bubble.CountText.text, bubble.CountText.color));
        player.Items.Add(Wood, 2);
        Assert.Equal(("3/3", TaskBubble.GoodColor), (bubble.CountText.text, bubble.CountText.color));
        // The text is overwritten by hand so a refresh would show; adding Stone leaves it, so the
        // bubble follows only its own item.
        bubble.CountText.text = "unchanged";
        player.Items.Add(Stone, 5);
        Assert.Equal("unchanged", bubble.CountText.text);
    }

    [Fact]
    public void WagonsShowRequestsTakePaymentAndClaimTheReward()
    {
        scene.Start();
        Assert.False(Bubble(0).gameObject.activeSelf);
        // After 1.1 s the train is available: wagon 0 wants 3, wagon 1 wants 2, and wagon 2 has no
        // request, so its bubble stays hidden.
        Engine.Run(1.1f);
        Assert.True(train.available);
        Assert.Equal(("0/3", "0/2"), (Bubble(0).CountText.text, Bubble(1).CountText.text));
        player.Items.Add(Food, 1);
        // Once the scene is started, even a Food change rewrites wagon 0's text back to its
        // current "0/3".
        Bubble(0).CountText.text = "stale";
        player.Items.Add(Food, 1);
        Assert.Equal("0/3", Bubble(0).CountText.text);
        Assert.False(Bubble(2).gameObject.activeSelf);

        EntityRailway.Request completed = null;
        scene.Wagons[0].OnComplete = r => completed = r;
        player.Items.Add(Wood, 2);
        // With 2 of 3 Wood the tap takes nothing and raises no completion.
        taps[0].OnTap();
        Assert.Equal(2, player.Items.ItemCount(Wood));
        Assert.Null(completed);

        player.Items.Add(Wood, 2);
        // Under a different active player the tap is ignored and all 4 Wood stay.
        Player.Active = new Player();
        taps[0].OnTap();
        Assert.Equal(4, player.Items.ItemCount(Wood));
        Player.Active = player;
        taps[0].OnTap();
        // Back with the real player, 3 of 4 Wood are paid, leaving 1; the request completes, the
        // wagon drops it and hides its bubble.
        Assert.Equal(1, player.Items.ItemCount(Wood));
        Assert.True(completed.IsComplete);
        Assert.Null(scene.Wagons[0].TargetRequest);
        Assert.False(Bubble(0).gameObject.activeSelf);

        player.Items.Add(Stone, 2);
        // Paying wagon 1's 2 Stone finishes the round: Exp reaches 5 and the train stops being
        // available.
        taps[1].OnTap();
        taps[2].OnTap();
        Assert.Equal(5, player.Items.ItemCount(Exp));
        Assert.False(train.available);
    }

    [Fact]
    public void DeskTicksListsRewardsAndOpensGiftsOnce()
    {
        var desk = scene.Desk;
        var ticks = scene.Ticks;
        scene.Start();
        Engine.Run(1.1f);
        player.Items.Add(Wood, 3);
        player.Items.Add(Stone, 2);
        taps[0].OnTap();
        desk.gameObject.SetActive(true);
        // After one paid wagon only tick 0 is on and no present shows yet.
        Assert.True(ticks[0].enabled && !ticks[1].enabled && !desk.Presents[0].gameObject.activeSelf);

        // Each Go plus 1.1 s starts the next round; the reward list's first entry shows 5.
        train.Go();
        Engine.Run(1.1f);
        var listed = (ItemPrefab)scene.Rewards.getElement(0);
        Assert.Equal("5", listed.Count.text);
        taps[1].OnTap();
        Assert.True(ticks[1].enabled);

        train.Go();
        Engine.Run(1.1f);
        Assert.True(desk.Presents[1].gameObject.activeSelf);
        // Showing the presents again must not add a second OnTakeReward handler, which the field
        // read by reflection confirms.
        desk.ShowPresents();
        var handlers = (System.Delegate)typeof(Present).GetField("OnTakeReward", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(desk.Presents[1]);
        Assert.Single(handlers.GetInvocationList());
        // Opening both presents still gives Exp 5 in total, clears ticks and the list, and 4 s
        // later both presents are hidden.
        desk.Presents[1].OnPointerClick(new PointerEventData());
        desk.Presents[0].OnPointerClick(new PointerEventData());
        Assert.Equal(5, player.Items.ItemCount(Exp));
        Assert.False(ticks[0].enabled || ticks[1].enabled || listed.gameObject.activeSelf);
        Engine.Run(4f);
        Assert.False(desk.Presents[0].gameObject.activeSelf || desk.Presents[1].gameObject.activeSelf);
    }
}
