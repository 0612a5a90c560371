/*
 * Walks the Game scene through a match: the camera's tour and the hero choice before the start,
 * then walking, attacking, each key's skill, bullet time, recall, the debug keys and the mana
 * refill. Most tests start from StartAt with a hero at (0, 7) and spawn soldiers at world points.
 * Hit is what one normal attack takes off a soldier, about 79.46. Hp, Find and the frame helpers
 * come from the Scene base class.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the jobs of a match, through the Game scene as the start builds it
public class MatchTests : Scene
{
    // the hero's 85 attack against a soldier's 15 armor, half of it gone through
    const float Hit = 85 - 85 * 7.5f / 115;

    [Fact]
    public void BeforeTheMatchTheCameraToursTowersThenTheChosenHeroStartsAtTheBlueBase()
    {
        // At 130 frames, before any hero exists, the camera's followed object is one of the
        // towers.
        Frames(130);
        CameraControl cameraControl = Camera.main.GetComponent<CameraControl>();
        Assert.Contains(cameraControl.GetPlayer().tag, new[] { "RedDT", "BlueDT" });

        // Setting value 1 fires the dropdown's listeners, which must update both the label and
        // RoleImage. The hero is created only by the later CreatePlayer and GameStart messages.
        Find("RoleDropdown").GetComponent<Dropdown>().value = 1;
        Assert.Equal("无极剑圣", Find("Label").GetComponent<Text>().text);
        Assert.Equal("无极剑圣", Find("RoleImage").GetComponent<Image>().sprite.name);
        Engine.Send(Find("CentralServer"), "CreatePlayer");
        Engine.Send(Find("MainCamera"), "GameStart");
        Frames(400);

        GameObject hero = Find("Player(Clone)");
        Assert.Same(hero, cameraControl.GetPlayer());
        Assert.Equal(new Vector3(-18, 0, 0), hero.transform.position);
        Assert.Equal("IconBladeMaster", hero.transform.Find("Icon").GetComponent<SpriteRenderer>().sprite.name);
        Data d = hero.GetComponent<Data>();
        Assert.Equal((450f, 300f, 500, 1), (Hp(d), d.abilitys.dynamic_power_pool, d.gold, d.level));
        Assert.Equal("500", Find("Gold").GetComponent<Text>().text);
        Assert.Equal("1", Find("Level").GetComponent<Text>().text);
        Assert.Equal("450 / 450", Find("HPText").GetComponent<Text>().text);
        // The MP bar's width equals the mana, 300 here, as the refill test also checks.
        Assert.Equal(300, Find("MP").GetComponent<RectTransform>().sizeDelta.x);
    }

    [Fact]
    public void WithTheDropdownUntouchedTheHeroIsTheOneItsCaptionNames()
    {
        // The Dropdown's setter returns early when the value doesn't change, so with value 0
        // untouched no listener has run. The hero must still match the caption's default.
        Data hero = StartAt(0, 7);
        Assert.Equal("无双剑姬", Find("Label").GetComponent<Text>().text);
        Assert.Equal("IconSwordQueen", hero.transform.Find("Icon").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void HoldingTheRightButtonOnTheGroundWalksTheHeroThere()
    {
        Data hero = StartAt(0, 7);
        MouseAt(2, 9);
        Key(KeyCode.Mouse1);
        Frames(30);
        // The target is about 2.83 away. After 30 frames x must lie between 0.5 and 1.5, and after
        // 120 frames the hero stands exactly on the target, with the MousePoint marker there too.
        Assert.InRange(hero.transform.position.x, 0.5f, 1.5f);
        Frames(90);
        Assert.Equal(new Vector3(2, 9, 0), hero.transform.position);
        Assert.Equal(new Vector3(2, 9, 0), Find("MousePoint").transform.position);
    }

    [Fact]
    public void RightClickOnAnEnemyWalksIntoRangeThenAttacksWithAFloatingNumber()
    {
        Data hero = StartAt(0, 7);
        Data soldier = Spawn(KeyCode.N, 3, 7);
        MouseAt(3, 7);
        Key(KeyCode.Mouse1);

        Assert.True(FramesUntil(() => Hp(soldier) < 700));
        Assert.Equal(700 - Hit, Hp(soldier), 3);
        // The hero stops within the attack range of 1.2, plus 0.25 of tolerance. The floating
        // number shows 79 for the 79.46 hit.
        Assert.True((soldier.transform.position - hero.transform.position).magnitude < 1.2f + 0.25f);
        Assert.Equal("79", Find("DamageText(Clone)").GetComponent<Text>().text);
        // No second hit lands within 60 frames, and one has landed by 100.
        Frames(60);
        Assert.Equal(700 - Hit, Hp(soldier), 3);
        Frames(40);
        Assert.Equal(700 - 2 * Hit, Hp(soldier), 3);
    }

    [Fact]
    public void QDashesAtMost3TowardTheMouseThenStrikesAnEnemyNear()
    {
        Data hero = StartAt(0, 7);
        Data soldier = Spawn(KeyCode.N, 4, 8);
        MouseAt(10, 7);
        Engine.Press(KeyCode.Q);
        Frames(1);
        Engine.Release(KeyCode.Q);
        Assert.Equal(290, hero.abilitys.dynamic_power_pool);
        Assert.Equal(1, Find("Skill1").transform.Find("CoolingIcon(Clone)").GetComponent<CoolingIcon>().setTime, 1);

        float farthest = 0;
        for (int i = 0; i < 30; i++)
        {
            Frames(1);
            // farthest tracks the largest |x| but keeps its sign. The dash toward x 10 must top
            // out at exactly 3.
            farthest = Mathf.Abs(hero.transform.position.x) > farthest ? hero.transform.position.x : farthest;
        }
        Assert.Equal(3, farthest, 3);
        Assert.Equal(700 - Hit, Hp(soldier), 3);
        // The cooling icon set for 1 is gone about 66 frames after the cast.
        Frames(35);
        Assert.True(Find("Skill1").transform.Find("CoolingIcon(Clone)") == null);
    }

    [Fact]
    public void WThrowsFiveBladesAndPushesTheHeroBack()
    {
        Data hero = StartAt(0, 7);
        Data soldier = Spawn(KeyCode.N, 1.5f, 7);
        MouseAt(3, 7);
        Engine.Press(KeyCode.W);
        Frames(1);
        Engine.Release(KeyCode.W);
        // W costs 30 mana. Within five frames it throws the hero back past x -0.3 and hits the
        // soldier at least once.
        Assert.Equal(5, Count("Blade(Clone)"));
        Assert.Equal(270, hero.abilitys.dynamic_power_pool);
        Assert.NotNull(Find("Skill2").transform.Find("CoolingIcon(Clone)"));
        Frames(5);
        Assert.True(hero.transform.position.x < -0.3f);
        Assert.True(Hp(soldier) <= 700 - Hit + 0.01f);
    }

    [Fact]
    public void ETurnsTheEmpoweredBladeOnAndAfterASecondOff()
    {
        Data hero = StartAt(0, 7);
        Transform direction = hero.transform.Find("Direction");
        Key(KeyCode.E);
        Assert.True(Server.eSkill);
        Assert.Equal("Angel1", direction.Find("DirectionAngleArrow").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Color(1, 0.8f, 1, 1), Find("Skill3").GetComponent<Image>().color);
        Assert.NotNull(Find("Afterimage(Clone)"));

        // A second E right away leaves the blade on. An E after 60 frames turns it off, restores
        // the arrow sprite and the icon colour, and starts a cooldown of 6.
        Key(KeyCode.E);
        Assert.True(Server.eSkill);
        Frames(60);
        Key(KeyCode.E);
        Assert.False(Server.eSkill);
        Assert.Equal("Angel2", direction.Find("DirectionAngleArrow").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(Color.white, Find("Skill3").GetComponent<Image>().color);
        Assert.Equal(6, Find("Skill3").transform.Find("CoolingIcon(Clone)").GetComponent<CoolingIcon>().setTime, 0);
    }

    [Fact]
    public void ROnAnEnemyChainsLightningThroughItsTeamWithShockWaves()
    {
        Data hero = StartAt(0, 7);
        Data a = Spawn(KeyCode.N, 5, 7);
        Data b = Spawn(KeyCode.N, 7.5f, 7);
        Data c = Spawn(KeyCode.N, 10, 7);
        Data ally = Spawn(KeyCode.M, 5, 11);
        // R pressed before the mouse is on a spends nothing. The second R, aimed at a, spends 50.
        Key(KeyCode.R);
        Assert.Equal(300, hero.abilitys.dynamic_power_pool);
        MouseAt(5, 7);
        Key(KeyCode.R);
        Assert.Equal(250, hero.abilitys.dynamic_power_pool);
        Assert.NotNull(Find("Skill4").transform.Find("CoolingIcon(Clone)"));
        Frames(60);
        Assert.Equal(700 - Hit, Hp(a), 3);
        Assert.Equal(700 - Hit, Hp(b), 3);
        // Each link in the chain is 2.5 long, and the blue ally 4 above a is never struck.
        Assert.Equal(700 - Hit, Hp(c), 3);
        Assert.Equal(700, Hp(ally));
        Assert.Null(Find("MagicRadar(Clone)"));
    }

    [Fact]
    public void CSpinsASwordThatHitsRedSoldiersAroundFor6Seconds()
    {
        StartAt(0, 7);
        Data red = Spawn(KeyCode.N, 1, 7);
        Data blue = Spawn(KeyCode.M, -1, 7);
        Key(KeyCode.C);
        Frames(60);
        // Within 60 frames the red soldier takes more than one hit, while the blue one beside the
        // hero takes none. By frame 360 the sword and the skill are gone.
        Assert.True(Hp(red) < 700 - Hit);
        Assert.Equal(700, Hp(blue));
        Assert.True(Server.skillCBool);
        Frames(300);
        Assert.Null(Find("SkillC(Clone)"));
        Assert.Null(Find("Sword(Clone)"));
        Assert.False(Server.skillCBool);
    }

    [Fact]
    public void FFlashesAtMost5TowardTheMouseAndDOnlyCoolsDown()
    {
        Data hero = StartAt(0, 7);
        MouseAt(9, 7);
        Key(KeyCode.F);
        // The mouse is 9 away, so the flash stops at the limit of 5 along that line.
        Assert.Equal(new Vector3(5, 7, 0), hero.transform.position);
        Assert.Equal(40, Find("Skill6").transform.Find("CoolingIcon(Clone)").GetComponent<CoolingIcon>().setTime, 0);

        Key(KeyCode.D);
        // A second D while it is cooling adds no icon, so Skill5 keeps one child.
        Key(KeyCode.D);
        Assert.Equal(1, Find("Skill5").transform.childCount);
        Assert.Equal(30, Find("Skill5").transform.Find("CoolingIcon(Clone)").GetComponent<CoolingIcon>().setTime, 0);
    }

    [Fact]
    public void TTogglesBulletTimeThatSlowsTheWalkButNotTheFixedStepKnockBack()
    {
        Data hero = StartAt(0, 7);
        Data soldier = Spawn(KeyCode.N, 1.5f, 7);
        Key(KeyCode.T);
        Assert.Equal(0.2f, Time.timeScale);
        MouseAt(0, 5);
        Key(KeyCode.Mouse1);
        Frames(58);
        // At timeScale 0.2 the expected drop from y 7 is only 60 * 2 / 300 = 0.4.
        Assert.Equal(7 - 60 * 2 / 300f, hero.transform.position.y, 3);

        // the W knock-back runs in FixedUpdate: as far as at full speed (SoldierTests)
        MouseAt(3, 7);
        Key(KeyCode.W);
        Frames(150);
        Assert.InRange((soldier.transform.position - new Vector3(1.5f, 7, 0)).magnitude, 0.66f, 0.67f);
        Key(KeyCode.T);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BTakesTheHeroBackToBase()
    {
        Data hero = StartAt(0, 7);
        Key(KeyCode.B);
        Assert.Equal(new Vector3(-18, 0, 0), hero.transform.position);
    }

    [Fact]
    public void PlusAdds200MaxHp()
    {
        Data hero = StartAt(0, 7);
        Key(KeyCode.Plus);
        // The 200 max hp is added to the current hp too, taking both from 450 to 650.
        Assert.Equal((650f, 650f), (hero.abilitys.max_vitality, Hp(hero)));
        Assert.Equal("650 / 650", Find("HPText").GetComponent<Text>().text);
    }

    [Fact]
    public void PMakesAnAiHeroAtTheMouseThatChasesAndHitsTheHero()
    {
        Data hero = StartAt(0, 7);
        MouseAt(4, 7);
        Key(KeyCode.P);
        Data ai = Find("Player(Clone)", 2).GetComponent<Data>();
        Assert.Equal(("Red", true), (ai.banner, ai.onAI));
        Assert.True(ai.transform.position.x > 3.9f);
        // The AI hero appears as Red under AI control near x 4. Within 120 frames it closes to
        // under 1.5 and hurts the hero.
        Frames(120);
        Assert.True(ai.transform.position.x < 1.5f);
        Assert.True(Hp(hero) < 450);
    }

    [Fact]
    public void NAndMMakeARedAndABlueSoldierAtTheMouse()
    {
        StartAt(0, 7);
        Data red = Spawn(KeyCode.N, 2, 8);
        Data blue = Spawn(KeyCode.M, -2, 8);
        Assert.Equal(("Red", "Blue"), (red.banner, blue.banner));
        Assert.Equal(new Vector3(2, 8, 0), red.transform.position);
        Assert.Equal(new Vector3(-2, 8, 0), blue.transform.position);
        Assert.NotEqual(red.ID, blue.ID);
    }

    [Fact]
    public void ManaComesBackOneEveryHalfSecond()
    {
        Data hero = StartAt(0, 7);
        hero.abilitys.dynamic_power_pool = 100;
        Frames(120);
        // 120 frames is two seconds at the 60 FPS the readout shows, so four points come back. The
        // range allows 103 for a tick on the boundary.
        Assert.InRange(hero.abilitys.dynamic_power_pool, 103, 104);
        Assert.Equal(hero.abilitys.dynamic_power_pool, Find("MP").GetComponent<RectTransform>().sizeDelta.x, 3);
    }
}
