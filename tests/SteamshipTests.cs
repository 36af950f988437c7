using Mimenia.SDK;
using UnityEngine;
using Xunit;

public class SteamshipTests : Scene
{
    BezierPath MakePath(params float[] _xs)
    {
        var path = Make<BezierPath>("Path");
        path.nodes = System.Array.ConvertAll(_xs, x => Make<Transform>("Node"));
        for (int i = 0; i < _xs.Length; i++)
        {
            path.nodes[i].position = new Vector3(_xs[i], 0, 0);
        }
        return path;
    }

    [Fact]
    public void ShipIsPlacedOnLoadAndSentAndCalledBackOnlyWhenAllowed()
    {
        var ship = Make<Steamship>("Ship", null, false);
        ship.gameObject.AddComponent<BoxCollider>();
        ship.myAnimator = ship.gameObject.AddComponent<Animator>();
        ship.path = MakePath(20, 0);
        Set(ship, "path2", MakePath(0, 10, 20));
        Set(ship, "pathLocked", MakePath(0, 10, 20));
        Set(ship, "pathSpeedUp", MakePath(5, 0));
        Set(ship, "smokeAnim", new GameObject("Smoke"));
        Set(ship, "defaultSpeed", 10f);
        Set(ship, "speedUpSpeed", 50f);
        ship.gameObject.SetActive(true);
        Engine.Step(0.05f);

        var player = new Player();
        int returns = 0;
        player.Quests.ShipIsRepaired = true;
        Player.Load(player, false);
        Assert.Equal(new Vector3(20, 0, 0), ship.transform.position);

        ship.SendShip();
        Engine.Run(1.5f);
        Assert.False(ship.collider.enabled);
        Assert.NotEqual(new Vector3(20, 0, 0), ship.transform.position);
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(20, 0, 0), ship.transform.position);
        Assert.False(ship.available);
        ship.SendShip();
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(20, 0, 0), ship.transform.position);

        ship.SummonShip(() => returns++);
        Engine.Run(2.1f);
        Assert.True(ship.available && ship.collider.enabled);
        Assert.Equal(1, returns);
        ship.SummonShip(() => returns++, true);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(0, 0, 0), ship.transform.position);

        ship.SendShip();
        Engine.Run(2.1f);
        ship.SummonShip(null, true);
        Engine.Run(0.15f);
        Assert.True(ship.available);
        Assert.Equal(1, returns);

        player.Quests.ShipIsRepaired = false;
        Player.Load(player, false);
        Engine.Run(2.1f);
        Assert.Equal(new Vector3(20, 0, 0), ship.transform.position);
        Assert.False(ship.available);
        ship.SummonShip();
        Engine.Run(2.1f);
        Assert.False(ship.available);

        player.Quests.ShipIsRepaired = true;
        player.Quests.currentShipTimer = 60;
        player.Quests.ShipReturn = () => returns++;
        Player.Load(player, false);
        Assert.Equal(new Vector3(0, 0, 0), ship.transform.position);
        Assert.Equal(player.Quests.ShipReturn, ship.onReturnOnce);
    }
}
