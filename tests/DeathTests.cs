/*
 * Checks what follows when a life bar reaches 0. Soldiers and AI heroes are destroyed and dropped
 * from Server.gameObjectsList, and the human hero is restored where it stands. A small tower
 * breaks and the arrow moves on, while a big tower's fall restores its side's towers. Kill deals
 * each death.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// what LIfeBarControl does when a life bar reaches 0
public class DeathTests : Scene
{
    static void Kill(Data hero, GameObject target)
    {
        // 10,000,000 damage through VitalityDown2 outweighs any hp in these tests. The two frames
        // let the removal take place before the test looks.
        PublicStaticMethods.VitalityDown2(hero.gameObject, target, 10000000);
        Frames(2);
    }

    [Fact]
    public void ASoldierAt0HpIsRemovedAlsoFromTheServersList()
    {
        Data hero = StartAt(0, 7);
        Data soldier = Spawn(KeyCode.N, 2, 9);
        Assert.Contains(soldier.gameObject, Server.gameObjectsList);
        Kill(hero, soldier.gameObject);
        Assert.True(soldier == null);
        // The list must then hold only the hero, so the soldier is taken out of it and not only
        // destroyed.
        Assert.Equal(new[] { hero.gameObject }, Server.gameObjectsList);
    }

    [Fact]
    public void AnAiHeroAt0HpIsRemovedAlsoFromTheServersList()
    {
        Data hero = StartAt(0, 7);
        MouseAt(4, 9);
        Key(KeyCode.P);
        GameObject ai = Find("Player(Clone)", 2);
        Kill(hero, ai);
        Assert.True(ai == null);
        Assert.Equal(new[] { hero.gameObject }, Server.gameObjectsList);
    }

    [Fact]
    public void TheHumanHeroAt0HpIsRestoredToFullHpAndMpAndStops()
    {
        Data hero = StartAt(0, 7);
        hero.abilitys.dynamic_power_pool = 20;
        MouseAt(4, 7);
        Key(KeyCode.Mouse1);
        // The camera is moved away first, so that its return onto the hero's x and y after the
        // death can be seen.
        Camera.main.transform.position = new Vector3(9, 9, -10);
        MouseAt(0, 0);
        Key(KeyCode.P);
        Kill(Find("Player(Clone)", 2).GetComponent<Data>(), hero.gameObject);
        Assert.True(hero != null);
        Assert.Equal((450f, 300f), (Hp(hero), hero.abilitys.dynamic_power_pool));
        Assert.Equal("450 / 450", Find("HPText").GetComponent<Text>().text);
        Assert.True(hero.movementStop);
        Vector3 p = hero.transform.position;
        Assert.Equal((p.x, p.y), (Camera.main.transform.position.x, Camera.main.transform.position.y));
        Frames(30);
        // Thirty frames later the hero is still where it was restored, even though it had been
        // walking toward (4, 7).
        Assert.Equal(p, hero.transform.position);
    }

    [Fact]
    public void ASmallTowerBreaksHalfTransparentAndTheArrowMovesOnToTheNextRedTower()
    {
        Data hero = StartAt(5, 10);
        Frames(20);
        Transform arrow = Find("DisplayDirection").transform;
        // A dot product above 0.99 keeps the arrow's x axis within about 8 degrees of the
        // direction to the tower.
        Assert.True(Vector3.Dot(arrow.rotation * new Vector3(1, 0, 0), (Server.RedDT[0].transform.position - arrow.position).normalized) > 0.99f);
        Kill(hero, Server.RedDT[0]);
        Frames(20);
        Data tower = Server.RedDT[0].GetComponent<Data>();
        Assert.True(tower.broken);
        Assert.Equal(0.5f, tower.GetComponent<SpriteRenderer>().color.a, 3);
        Assert.True(Vector3.Dot(arrow.rotation * new Vector3(1, 0, 0), (Server.RedDT[1].transform.position - arrow.position).normalized) > 0.99f);
        Kill(hero, Server.BlueDT[0]);
        Assert.True(Server.BlueDT[0].GetComponent<Data>().broken);
    }

    [Fact]
    public void ABigTowersFallRestoresItsSidesTowers()
    {
        Data hero = StartAt(0, 7);
        Kill(hero, Server.RedDT[0]);
        // RedDT[6] and BlueDT[4] fall as big towers. After RedDT[6] falls, every red tower is
        // unbroken at 20000 hp with its HP line colour, and RedDT[0]'s alpha is back to 1. After
        // BlueDT[4] falls, BlueDT[1] is mended in the blue colour.
        Kill(hero, Server.RedDT[6]);
        foreach (GameObject t in Server.RedDT)
        {
            Assert.False(t.GetComponent<Data>().broken);
            Assert.Equal(20000, Hp(t.GetComponent<Data>()));
            Assert.Equal(new Color(0.8f, 0, 1, 1), t.transform.Find("HPLine/Up").GetComponent<SpriteRenderer>().color);
        }
        Assert.Equal(1, Server.RedDT[0].GetComponent<SpriteRenderer>().color.a, 3);

        Kill(hero, Server.BlueDT[1]);
        Kill(hero, Server.BlueDT[4]);
        Assert.False(Server.BlueDT[1].GetComponent<Data>().broken);
        Assert.Equal(new Color(0.8f, 1, 0, 1), Server.BlueDT[1].transform.Find("HPLine/Up").GetComponent<SpriteRenderer>().color);
    }
}
