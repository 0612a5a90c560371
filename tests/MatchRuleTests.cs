/*
 * Pins down the damage and reward rules: armour reduction and crits, and life steal capped by max
 * hp and by the life left. It also covers gold and kill counts, Q's choice of target and the reach
 * of the chain lightning. Hit works out to 85 - 5.54 ≈ 79.46.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the rules that the match's jobs rest on
public class MatchRuleTests : Scene
{
    const float Hit = 85 - 85 * 7.5f / 115;

    [Fact]
    public void ArmorLowersTheDamageAndACritDoublesItShownWithDigitSprites()
    {
        Data hero = StartAt(0, 7);
        Data soldier = Spawn(KeyCode.N, 1, 7);
        hero.crit = 1;
        MouseAt(1, 7);
        Key(KeyCode.Mouse1);
        Assert.True(FramesUntil(() => Hp(soldier) < 700));
        // A crit of 1 doubles the hit to about 158.9. It shows as the sprites digit1, digit5 and
        // digit8, with the fourth digit slot disabled.
        Assert.Equal(700 - 2 * Hit, Hp(soldier), 3);
        Transform digits = Find("CritNumber(Clone)").transform;
        Assert.Equal("digit1 digit5 digit8", string.Join(" ", new[] { "0", "1", "2" }.Select(n => digits.Find(n).GetComponent<Image>().sprite.name)));
        Assert.False(digits.Find("3").GetComponent<Image>().enabled);

        soldier.armors = 0;
        Assert.Equal(85, PublicStaticMethods.VitalityDown(hero.gameObject, soldier.gameObject));
    }

    [Fact]
    public void LifeStealHealsUpToMaxAndOnAKillOnlyByTheLifeThatWasLeft()
    {
        Data hero = StartAt(0, 7);
        Data soldier = Spawn(KeyCode.N, 1, 7);
        hero.abilitys.dynamic_life_steal = 50;
        hero.abilitys.dynamic_vitality = 440;
        PublicStaticMethods.VitalityDown(hero.gameObject, soldier.gameObject);
        // Half of a 79.46 hit would lift 440 to about 480, but hp stops at the 450 maximum.
        Assert.Equal(450, Hp(hero));

        hero.abilitys.dynamic_vitality = 400;
        soldier.abilitys.dynamic_vitality = 10;
        PublicStaticMethods.VitalityDown(hero.gameObject, soldier.gameObject);
        // With the soldier at 10 hp, the heal is half of those 10 and not of the hit, giving 405.
        Assert.Equal(405, Hp(hero));
        Assert.Equal("405 / 450", Find("HPText").GetComponent<Text>().text);
    }

    [Fact]
    public void AKillGivesTheTargetsPriceInGoldAndCountsIt()
    {
        Data hero = StartAt(0, 7);
        Data soldier = Spawn(KeyCode.N, 1, 7);
        soldier.abilitys.dynamic_vitality = 10;
        PublicStaticMethods.VitalityDown(hero.gameObject, soldier.gameObject);
        Assert.Equal((550, 1, 0, 0f), (hero.gold, hero.knifecount, hero.killcount, Hp(soldier)));
        Assert.Equal("550", Find("Gold").GetComponent<Text>().text);

        MouseAt(-2, 7);
        Key(KeyCode.P);
        Data ai = Find("Player(Clone)", 2).GetComponent<Data>();
        ai.abilitys.dynamic_vitality = 10;
        PublicStaticMethods.VitalityDown2(hero.gameObject, ai.gameObject, 85);
        // The soldier's price is 50 gold and counts only in knifecount. The AI hero brings 500
        // more gold and one killcount.
        Assert.Equal((1050, 1), (hero.gold, hero.killcount));
    }

    [Fact]
    public void QStrikesTheLowestHpEnemyNear()
    {
        StartAt(0, 7);
        Data a = Spawn(KeyCode.N, 4, 8);
        Data b = Spawn(KeyCode.N, 4.5f, 7);
        Data c = Spawn(KeyCode.N, 4, 6);
        a.abilitys.dynamic_vitality = 500;
        b.abilitys.dynamic_vitality = 200;
        c.abilitys.dynamic_vitality = 400;
        MouseAt(10, 7);
        Key(KeyCode.Q);
        Frames(20);
        // Only b, the lowest at 200, is struck, though all three stand near the hero.
        Assert.Equal((500f, 200 - Hit, 400f), (Hp(a), Hp(b), Hp(c)));
    }

    [Fact]
    public void ChainLightningSkipsEnemiesAlreadyStruckAndStopsWhereNoneIsNear()
    {
        StartAt(0, 7);
        Data a = Spawn(KeyCode.N, 5, 7);
        Data b = Spawn(KeyCode.N, 7, 7);
        Data far = Spawn(KeyCode.N, 12, 7);
        MouseAt(5, 7);
        Key(KeyCode.R);
        Frames(90);
        Assert.Equal(700 - Hit, Hp(a), 3);
        Assert.Equal(700 - Hit, Hp(b), 3);
        // far stands 5 beyond b and keeps its 700, so the chain reaches less than 5.
        Assert.Equal(700, Hp(far));
    }
}
