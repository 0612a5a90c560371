/*
 * Scene tests for towers. They place the hero near a red tower, spawn soldiers and change their
 * species, or break towers one by one. They then check what the tower aims at, what it shows and
 * plays, and how much damage lands. Picks right-clicks a red tower from 1.5 to its left and
 * reports an attack when the tower's hit points drop within 100 frames. Break marks a tower broken
 * directly, without any fight.
 */
using UnityEngine;
using Xunit;

// towers: their radar, shots, laser and warning, and the order in which red towers can be picked
public class TowerTests : Scene
{
    [Fact]
    public void ATowerWindsUpShootsShowsItsLaserAndWarnsThePlayer()
    {
        Data hero = StartAt(2.5f, 0);
        // After 8 frames the laser and the warning are up but no bullet yet exists. The bullet
        // appears 12 frames later.
        Frames(8);
        Assert.True(Find("Laser(Clone)").activeSelf);
        Assert.Equal(1.25f, Find("Laser(Clone)").transform.localScale.x, 2);
        Assert.Null(Find("ButtleRed(Clone)"));
        Assert.NotNull(hero.transform.Find("WarningImage(Clone)"));
        Assert.Contains(StandIn.Engine.Components(Find("SoundManager")), c => c is AudioSource a && a.clip != null && a.clip.name == "ex2");
        Frames(12);
        Assert.NotNull(Find("ButtleRed(Clone)"));
        Frames(40);
        // One hit of 175 is cut by the factor 1 − 30/130, so the hero loses about 134.6 and is
        // left at about 315.4.
        Assert.Equal(450 - 175 * (1 - 30f / 130), Hp(hero), 2);
        Color hit = Find("HitAni(Clone)").GetComponent<SpriteRenderer>().color;
        // The hit animation is tinted orange-red, (1, 0.3, 0).
        Assert.Equal((1f, 0.3f, 0f), (hit.r, hit.g, hit.b));
    }

    [Fact]
    public void TheRadarPicksSuperThenCannonThenBesideThenSoldierThenHero()
    {
        Data hero = StartAt(-1, 7);
        string[] kinds = { "Soldier", "BesideSoldier", "CannonSoldier", "SuperSoldier" };
        Data[] soldiers = new Data[4];
        for (int i = 0; i < 4; i++)
        {
            soldiers[i] = Spawn(KeyCode.M, 3 + i, 9);
        }
        for (int i = 0; i < 4; i++)
        {
            soldiers[i].species = kinds[i];
            // Each species is set after spawning, and all four soldiers are moved close together
            // at x 4 to 5.5, y 2.
            soldiers[i].transform.position = new Vector3(4 + i * 0.5f, 2, 0);
        }
        Behaviors tower = Server.RedDT[0].GetComponent<Behaviors>();
        // Targets are checked from SuperSoldier down. Each target is destroyed so that the next
        // kind is picked two frames later.
        for (int i = 3; i >= 0; i--)
        {
            Frames(2);
            Assert.Same(soldiers[i].gameObject, tower.GetAttackTarget());
            Object.Destroy(soldiers[i].gameObject);
        }
        Frames(2);
        Assert.Null(tower.GetAttackTarget());
        // Place runs one frame, so the hero moved into range is the target right away.
        Place(hero.gameObject, 3, 1);
        Assert.Same(hero.gameObject, tower.GetAttackTarget());
    }

    [Fact]
    public void ARedTowerCanBePickedOnlyInTheChainOrder()
    {
        Data hero = StartAt(0, 7);
        // This gives the hero enough hit points to survive every tower visit in the chain.
        hero.abilitys.dynamic_vitality = hero.abilitys.max_vitality = 1000000;
        Assert.True(Picks(hero, 0));
        Assert.False(Picks(hero, 1));
        Break(0);
        Assert.True(Picks(hero, 1));
        // Tower 5 is refused until tower 3 is broken. Tower 6 needs tower 5 broken, and breaking
        // tower 4 alone is not enough.
        Assert.False(Picks(hero, 5));
        Break(3);
        Assert.True(Picks(hero, 5));
        Break(4);
        Assert.False(Picks(hero, 6));
        Break(5);
        Assert.True(Picks(hero, 6));
    }

    static void Break(int i)
    {
        Server.RedDT[i].GetComponent<Data>().broken = true;
    }

    // right-clicks the tower from beside it: is it attacked?
    static bool Picks(Data hero, int i)
    {
        Vector3 p = Server.RedDT[i].transform.position;
        Place(hero.gameObject, p.x - 1.5f, p.y);
        float hp = Hp(Server.RedDT[i].GetComponent<Data>());
        MouseAt(p.x, p.y);
        Key(KeyCode.Mouse1);
        Frames(100);
        // This is true when the tower lost hit points, meaning the hero attacked it.
        return Hp(Server.RedDT[i].GetComponent<Data>()) < hp;
    }
}
