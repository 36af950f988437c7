using Mimenia.SDK;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RailwayTests : Scene
{
    const int Wood = 1, Stone = 2, Exp = 9;
    readonly Player player = new Player();
    readonly Train train;
    readonly Carriage[] carriages = new Carriage[3];
    readonly TaskBubble[] bubbles = new TaskBubble[3];

    public RailwayTests()
    {
        ItemDatabase.instance = new ItemDatabase { [Wood] = new ItemData(), [Stone] = new ItemData(), [Exp] = new ItemData() };
        ItemDatabase.instance.expId = Exp;
        player.Entities.Add(new EntityRailway(new[] { new Item(Wood, 3), new Item(Stone, 2) }) { IsRepaired = true });
        Player.Load(player, true);

        var path = Make<BezierPath>("Track");
        path.nodes = new[] { Make<Transform>("Far"), Make<Transform>("Station") };
        path.nodes[0].position = new Vector3(-10, 0, 0);
        train = Make<Train>("Train", null, false);
        train.path = path;
        train.speed = 10;
        for (int i = 0; i < carriages.Length; i++)
        {
            carriages[i] = Make<Carriage>("Wagon" + i, train.transform);
            carriages[i].MyAnimator = carriages[i].gameObject.AddComponent<Animator>();
            Set(carriages[i], "imageGold", new GameObject("Gold"));
            bubbles[i] = MakeBubble(carriages[i].transform);
            Set(carriages[i], "bubble", bubbles[i]);
        }
        train.gameObject.SetActive(true);
    }

    TaskBubble MakeBubble(Transform _parent)
    {
        var bubble = Make<TaskBubble>("Bubble", _parent, false);
        bubble.CountText = Make<Text>("Count", bubble.transform);
        bubble.ItemImage = Make<Image>("Icon", bubble.transform);
        Set(bubble, "myAnimation", bubble.gameObject.AddComponent<Animation>());
        return bubble;
    }

    [Fact]
    public void BubbleShowsHasOfNeededAndFollowsThatItem()
    {
        var bubble = MakeBubble(null);
        player.Items.Add(Wood, 1);
        bubble.Init(new Item(Wood, 3));
        Assert.True(bubble.gameObject.activeSelf);
        Assert.Equal(("1/3", TaskBubble.BadColor), (bubble.CountText.text, bubble.CountText.color));
        player.Items.Add(Wood, 2);
        Assert.Equal(("3/3", TaskBubble.GoodColor), (bubble.CountText.text, bubble.CountText.color));
        bubble.CountText.text = "unchanged";
        player.Items.Add(Stone, 5);
        Assert.Equal("unchanged", bubble.CountText.text);
    }

    [Fact]
    public void WagonsShowRequestsTakePaymentAndClaimTheReward()
    {
        Assert.False(bubbles[0].gameObject.activeSelf);
        Engine.Run(1.1f);
        Assert.True(train.available);
        Assert.Equal("0/3", bubbles[0].CountText.text);
        Assert.Equal("0/2", bubbles[1].CountText.text);
        Assert.False(bubbles[2].gameObject.activeSelf);

        var tap = (IClickable)carriages[0];
        EntityRailway.Request completed = null;
        carriages[0].OnComplete = r => completed = r;
        player.Items.Add(Wood, 2);
        tap.OnTap();
        Assert.Equal(2, player.Items.ItemCount(Wood));
        Assert.Null(completed);

        player.Items.Add(Wood, 2);
        Player.Active = new Player();
        tap.OnTap();
        Assert.Equal(4, player.Items.ItemCount(Wood));
        Player.Active = player;
        tap.OnTap();
        Assert.Equal(1, player.Items.ItemCount(Wood));
        Assert.True(completed.IsComplete);
        Assert.Null(carriages[0].TargetRequest);
        Assert.False(bubbles[0].gameObject.activeSelf);

        player.Items.Add(Stone, 2);
        ((IClickable)carriages[1]).OnTap();
        ((IClickable)carriages[2]).OnTap();
        Assert.Equal(5, player.Items.ItemCount(Exp));
        Assert.False(train.available);
    }

    [Fact]
    public void DeskTicksListsRewardsAndOpensGiftsOnce()
    {
        Engine.Run(1.1f);
        player.Items.Add(Wood, 3);
        player.Items.Add(Stone, 2);
        ((IClickable)carriages[0]).OnTap();

        var desk = Make<RailwayDeskController>("Desk", null, false);
        var ticks = new[] { Make<Image>("Tick0", desk.transform), Make<Image>("Tick1", desk.transform) };
        ticks[1].enabled = false;
        Set(desk, "doneCarriages", ticks);
        var rewards = Make<GUIList>("Rewards", desk.transform);
        var template = Make<ItemPrefab>("Reward", rewards.transform, false);
        template.Icon = Make<Image>("Icon", template.transform);
        template.Count = Make<Text>("Count", template.transform);
        rewards.Template = template;
        Set(desk, "rewards", rewards);
        desk.Presents = new[] { Make<Present>("Gift0", desk.transform), Make<Present>("Gift1", desk.transform) };
        desk.gameObject.SetActive(true);
        Assert.True(ticks[0].enabled && !ticks[1].enabled && !desk.Presents[0].gameObject.activeSelf);

        train.Go();
        Engine.Run(1.1f);
        var listed = (ItemPrefab)rewards.getElement(0);
        Assert.Equal("5", listed.Count.text);
        ((IClickable)carriages[1]).OnTap();
        Assert.True(ticks[1].enabled);

        train.Go();
        Engine.Run(1.1f);
        Assert.True(desk.Presents[1].gameObject.activeSelf);
        desk.ShowPresents();
        var handlers = (System.Delegate)typeof(Present).GetField("OnTakeReward", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(desk.Presents[1]);
        Assert.Single(handlers.GetInvocationList());
        desk.Presents[1].OnPointerClick(new PointerEventData());
        desk.Presents[0].OnPointerClick(new PointerEventData());
        Assert.Equal(5, player.Items.ItemCount(Exp));
        Assert.False(ticks[0].enabled || ticks[1].enabled || listed.gameObject.activeSelf);
        Engine.Run(4f);
        Assert.False(desk.Presents[0].gameObject.activeSelf || desk.Presents[1].gameObject.activeSelf);
    }
}
