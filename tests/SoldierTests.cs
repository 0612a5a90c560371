/*
 * Scene tests for soldiers. They spawn red and blue soldiers by hand with N and M at the mouse, or
 * wait for the factory to send them, then run frames. Positions, targets, the server's creation
 * counter and hit points are checked against worked numbers.
 */
using UnityEngine;
using Xunit;

// soldiers: their march, their shots and the W blades' knock-back
public class SoldierTests : Scene
{
    [Fact]
    public void WBladesPushASoldierAwayOnceWithinItsResistanceTime()
    {
        StartAt(0, 7);
        Data soldier = Spawn(KeyCode.N, 1.5f, 7);
        MouseAt(3, 7);
        Key(KeyCode.W);
        Frames(30);
        // Hit points must fall below 700 less two hits of 79.
        Assert.True(Hp(soldier) < 700 - 2 * 79);
        // 0.02 s steps of 0.95 × 10.5, each 30% weaker: 0.665 in all
        Assert.InRange(soldier.transform.position.x, 1.5f + 0.66f, 1.5f + 0.67f);
        Assert.Equal(7, soldier.transform.position.y, 3);
    }

    [Fact]
    public void TheFactorySendsPairsOfBlueAndRedSoldiersOnItsTimers()
    {
        StartAt(-18, 0);
        // No soldier exists through 590 frames. Thirty frames later one blue soldier appears near
        // x = -16 and one red soldier near x = 18.
        Frames(590);
        Assert.Equal(0, Count("SoldierBlue(Clone)") + Count("SoldierRed(Clone)"));
        Frames(30);
        Assert.Equal((1, 1), (Count("SoldierBlue(Clone)"), Count("SoldierRed(Clone)")));
        Assert.True((Find("SoldierBlue(Clone)").transform.position - new Vector3(-16, 0, 0)).magnitude < 0.5f);
        Assert.True((Find("SoldierRed(Clone)").transform.position - new Vector3(18, 0, 0)).magnitude < 0.5f);
        Frames(90 * 6);
        // After 90 × 6 more frames createID stands at 13, and it is unchanged 600 frames later, so
        // no further soldiers are created by then.
        Assert.Equal(13, Server.createID);
        Frames(600);
        Assert.Equal(13, Server.createID);
    }

    [Fact]
    public void ASoldierMarchesOnTheFirstUnbrokenEnemyTowerAndShootsItOnceInRange()
    {
        StartAt(-18, 0);
        // With the first red tower broken, the soldier should target RedDT[1] and halt 3.5 short
        // of its x of 8.
        Server.RedDT[0].GetComponent<Data>().broken = true;
        Data soldier = Spawn(KeyCode.M, 0, 0);
        Frames(360);
        Assert.Same(Server.RedDT[1], soldier.GetComponent<SoldierBehaviors>().buildingTarget);
        Assert.Equal(8 - 3.5f, soldier.transform.position.x, 1);
        float hp = Hp(Server.RedDT[1].GetComponent<Data>());
        Assert.True(hp < 20000);
        // The damage taken must be a whole number of 40-point shots.
        Assert.Equal(0, (20000 - hp) % 40, 3);
    }

    [Fact]
    public void ASoldierShootsTheEnemiesItsRadarSees()
    {
        StartAt(-18, 0);
        Data blue = Spawn(KeyCode.M, 0, 8);
        Data red = Spawn(KeyCode.N, 2, 8);
        Frames(600);
        // one shot every 2.2 s: at 0, 2.2, 4.4, 6.6 and 8.8 s
        float shot = 40 - 40 * 15f / 115;
        // Each shot's 40 is cut by 40 × 15 / 115, about 5.22, leaving about 34.78. Five shots take
        // about 173.9 from 700.
        Assert.Equal(700 - 5 * shot, Hp(blue), 3);
        Assert.Equal(700 - 5 * shot, Hp(red), 3);
    }
}
