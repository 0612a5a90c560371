/*
 * Checks the keyboard console, the typed cheat codes TEST and GUN, the test gun's bullet and the
 * pet dragon. Type sends keys one at a time through Key, so a cheat code is entered as its letters
 * in order.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the console, the cheat codes, the test gun and the pet
public class ConsoleAndCheatTests : Scene
{
    static void Type(params KeyCode[] keys)
    {
        foreach (KeyCode k in keys)
        {
            Key(k);
        }
    }

    [Fact]
    public void EscOpensTheConsoleAndStopsTheGameKeysThenLogsTheTextAndCloses()
    {
        Data hero = StartAt(0, 7);
        Key(KeyCode.Escape);
        Assert.True(Find("Input").activeSelf);
        Assert.Equal(Color.black, Find("Cmd").GetComponent<Image>().color);
        Find("Input").transform.Find("Text").GetComponent<Text>().text = "hello";
        // Q while the console is open must not spend mana, which stays at 300. Once the console
        // closes, Q costs 10.
        Key(KeyCode.Q);
        Assert.Equal(300, hero.abilitys.dynamic_power_pool);

        Key(KeyCode.Escape);
        Assert.Contains("hello", Engine.Log);
        Assert.False(Find("Cmd").transform.Find("Input").gameObject.activeSelf);
        Key(KeyCode.Q);
        Assert.Equal(290, hero.abilitys.dynamic_power_pool);
    }

    [Fact]
    public void TestShowsAndHidesTheSpeedSliders()
    {
        StartAt(0, 7);
        Type(KeyCode.T, KeyCode.E, KeyCode.S, KeyCode.T);
        Assert.True(Find("AttackSpeed").activeSelf && Find("MovementSpeed").activeSelf);
        Type(KeyCode.T, KeyCode.E, KeyCode.S, KeyCode.T);
        Assert.False(Find("AttackSpeed").activeSelf || Find("MovementSpeed").activeSelf);
    }

    [Fact]
    public void GunPutsATestGunOnTheHeroWhoseBulletBouncesOffABlueTowerAndHurtsIt()
    {
        Data hero = StartAt(-8, 3);
        Type(KeyCode.G, KeyCode.U, KeyCode.N);
        GameObject gun = Find("TestGun");
        Assert.Same(hero.transform, gun.transform.parent);
        // With the mouse straight below the hero at (-8, 3), the gun's z angle must read 180.
        MouseAt(-8, -5);
        Frames(1);
        Assert.Equal(180, gun.transform.eulerAngles.z, 1);

        Key(KeyCode.Mouse0);
        GameObject bullet = Find("TestBullet(Clone)");
        // The bullet must hurt BlueDT[1] by the full 85 within 10 frames, then move upward over
        // the next two frames. It must be destroyed 60 frames later, which Unity's == null reports
        // as true.
        Assert.True(FramesUntil(() => Hp(Server.BlueDT[1].GetComponent<Data>()) < 20000, 10));
        Assert.Equal(20000 - 85, Hp(Server.BlueDT[1].GetComponent<Data>()));
        float y = bullet.transform.position.y;
        Frames(2);
        Assert.True(bullet.transform.position.y > y);
        Frames(60);
        Assert.True(bullet == null);
    }

    [Fact]
    public void CheatCodesCountOnlyTheirLettersInOrder()
    {
        StartAt(0, 7);
        // The two sequences fix how a code's letters are matched: TETST leaves the sliders hidden,
        // while TTEST shows them.
        Type(KeyCode.T, KeyCode.E, KeyCode.T, KeyCode.S, KeyCode.T);
        Assert.False(Find("AttackSpeed").activeSelf);
        Type(KeyCode.T, KeyCode.T, KeyCode.E, KeyCode.S, KeyCode.T);
        Assert.True(Find("AttackSpeed").activeSelf);
        Type(KeyCode.G, KeyCode.U, KeyCode.N);
        Assert.True(Find("TestGun").activeSelf);
        Type(KeyCode.G, KeyCode.U, KeyCode.N);
        Assert.False(Find("TestGun").activeSelf);
    }

    [Fact]
    public void ThePetFollowsTheHeroAndItsPictureTurnsTheWayItMoves()
    {
        Data hero = StartAt(0, 7);
        Transform dragon = Find("Dragon").transform;
        float far = (dragon.position - hero.transform.position).magnitude;
        Frames(120);
        Assert.True((dragon.position - hero.transform.position).magnitude < far - 5);
        Vector3 from = dragon.position;
        Frames(1);
        // The picture's rotation applied to (-1, 0, 0) must match the dragon's last step, so the
        // unrotated image faces left.
        Near((dragon.position - from).normalized, Find("DragonImage").transform.rotation * new Vector3(-1, 0, 0));
    }
}
