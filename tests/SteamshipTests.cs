/*
 * Follows the ship through its send and summon cycle while Engine.Run advances time. Start places
 * it at (20,0,0). A send takes it away with its collider off, then back unavailable. Summoning
 * makes it available again and calls the callback. Player.Load repositions it from quest state,
 * also setting onReturnOnce.
 */
using UnityEngine;
using Xunit;

public class SteamshipTests : Scene
{
    [Fact]
    public void ShipIsPlacedOnLoadAndSentAndCalledBackOnlyWhenAllowed()
    {
        var ship = scene.Ship;
        var quests = scene.Player.Quests;
        int returns = 0;
        scene.Start();
        Assert.Equal(new Vector3(20, 0, 0), ship.transform.position);

        ship.SendShip();
        Engine.Run(1.5f);
        // Mid-trip the collider is off and the ship is away; by 2.1 s it is back at (20,0,0), and
        // a further send while unavailable does not move it.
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
        // With the second argument true the ship is at the origin within 0.5 s.
        ship.SummonShip(() => returns++, true);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(0, 0, 0), ship.transform.position);

        ship.SendShip();
        Engine.Run(2.1f);
        // A null callback is accepted: the ship becomes available and the counter stays at 1.
        ship.SummonShip(null, true);
        Engine.Run(0.15f);
        Assert.True(ship.available);
        Assert.Equal(1, returns);

        // Unrepaired, loading leaves the ship at its start, unavailable, and summoning has no
        // effect.
        quests.ShipIsRepaired = false;
        Mimenia.SDK.Player.Load(scene.Player, false);
        Engine.Run(2.1f);
        Assert.Equal(new Vector3(20, 0, 0), ship.transform.position);
        Assert.False(ship.available);
        ship.SummonShip();
        Engine.Run(2.1f);
        Assert.False(ship.available);

        // Repaired with a running timer, loading puts the ship at the origin and keeps ShipReturn
        // as its return callback.
        quests.ShipIsRepaired = true;
        quests.currentShipTimer = 60;
        quests.ShipReturn = () => returns++;
        Mimenia.SDK.Player.Load(scene.Player, false);
        Assert.Equal(new Vector3(0, 0, 0), ship.transform.position);
        Assert.Equal(quests.ShipReturn, ship.onReturnOnce);
    }
}
