using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the store (DragImage), the inventory (UIManager) and the items' use, with the items of Save.json
public class StoreTests : Scene
{
    static GameObject StoreBar => Find("Store");
    static DragImage Store => StoreBar.GetComponent<DragImage>();

    static Data Open()
    {
        // Starts the hero at (-18, 0) with the store open.
        Data hero = StartAt(-18, 0);
        Engine.Send(Find("PlayerUI"), "OpenStore");
        Frames(1);
        return hero;
    }

    static GameObject Button(string bar, int id)
    {
        Transform t = Find(bar).transform;
        for (int i = 0; i < t.childCount; i++)
        {
            StoreItemButton b = t.GetChild(i).GetComponent<StoreItemButton>();
            if (b != null && b.id == id)
            {
                return b.gameObject;
            }
        }
        return null;
    }

    // the price text made just before the item's button
    static Text Price(string bar, int id)
    {
        Transform t = Find(bar).transform;
        // Starts at 1 because the price is the child just before the button.
        for (int i = 1; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject == Button(bar, id))
            {
                return t.GetChild(i - 1).GetComponent<Text>();
            }
        }
        return null;
    }

    static void Buy(int id)
    {
        // Selects first and then buys, as the UI does.
        Engine.Send(Button("AllBar", id), "OnButton");
        Engine.Send(StoreBar, "Buy");
    }

    static List<int> Owned(Data hero)
    {
        List<int> ids = new List<int>();
        foreach (JsonData item in hero.items.item)
        {
            // An empty slot shows as -1.
            ids.Add(item == null ? -1 : item.id);
        }
        return ids;
    }

    [Fact]
    public void TheStoreOpensAndClosesAndItsTabsShowPricesGreyWhenTooDearGreenWhenPartsAreOwned()
    {
        Data hero = Open();
        Assert.True(StoreBar.activeSelf);
        Assert.Equal("350", Price("AllBar", 3).text);
        // Item 9 costs more than the starting gold, so its button is grey.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), Button("AllBar", 9).GetComponent<Image>().color);
        Buy(3);
        // Gold is set directly, so the UI is refreshed by hand before the colours are read.
        hero.gold = 700;
        Find("PlayerUI").GetComponent<UIManager>().UpdateGoldAndKDA(hero.gold);
        // Owning item 3 lowers item 6 to 550 and turns its price green.
        Assert.Equal("550", Price("AllBar", 6).text);
        Assert.Equal(Color.green, Price("AllBar", 6).color);

        Engine.Send(StoreBar, "ShowAttackPowerItem");
        Assert.True(Find("APBar").activeSelf && !Find("AllBar").activeSelf);
        Assert.NotNull(Button("APBar", 8));
        Assert.Null(Button("APBar", 5));
        Engine.Send(StoreBar, "ShowMagicAttackItem");
        Assert.NotNull(Button("MABar", 5));
        Assert.NotNull(Button("MABar", 15));
        Engine.Send(StoreBar, "ShowAttackRateItem");
        Assert.True(Find("ARBar").activeSelf);
        Assert.NotNull(Button("ARBar", 7));
        Assert.Null(Button("ARBar", 3));

        Key(KeyCode.Escape);
        Assert.False(StoreBar.activeSelf);
        // OpenStore toggles, so two calls open and then close it again.
        Engine.Send(Find("PlayerUI"), "OpenStore");
        Engine.Send(Find("PlayerUI"), "OpenStore");
        Assert.False(StoreBar.activeSelf);
    }

    [Fact]
    public void PickingAnItemShowsItsRecipePyramidAndAPartCanBePicked()
    {
        Open();
        Engine.Send(Button("AllBar", 12), "OnButton");
        // Index 0 is skipped by the loop. For item 12, places 2 and 6 stay hidden.
        bool[] places = { true, true, false, true, true, true, false, true, true };
        for (int i = 1; i < 9; i++)
        {
            Assert.Equal(places[i], Find("Pyramid" + i).activeSelf);
        }
        // 12 at the top, 11 and 13 below it, 11's parts 3 and 4 at places 4 and 5, and 13's parts
        // 3 and 7 at places 7 and 8.
        string[] icons = { "Icon12", "Icon11", null, "Icon13", "Icon3", "Icon4", null, "Icon3", "Icon7" };
        foreach (GameObject g in Engine.Objects)
        {
            // Only item bars under the store's parent count, which are the pyramid's, not the
            // tabs' or the inventory's.
            if (g.name == "ItemBar(Clone)" && g.activeInHierarchy && g.transform.parent.parent == StoreBar.transform.parent)
            {
                int place = System.Array.FindIndex(Store.pyramid, p => p.transform.position == g.transform.position);
                Assert.Equal(icons[place], g.GetComponent<Image>().sprite.name);
            }
        }
        Assert.False(Find("AllBar").activeSelf);

        // Place 4 holds item 3 and shows the buy button. Place 1 holds 11 and hides it.
        Engine.Send(StoreBar, "SelectedSynthesisGrid", 4);
        Assert.Equal(3, Store.selectedID);
        Assert.True(Find("BuyButton").activeSelf);
        Assert.Equal(Find("Pyramid4").transform.position, Find("ToColorGrid").transform.position);
        Engine.Send(StoreBar, "SelectedSynthesisGrid", 1);
        Assert.Equal(11, Store.selectedID);
        Assert.False(Find("BuyButton").activeSelf);

        // two parts on the second layer go to 5 and 7, under the first layer
        Store.items.item[6].need = new List<int> { 3, 4 };
        Engine.Send(StoreBar, "ShowAllItem");
        Engine.Send(Button("AllBar", 9), "OnButton");
        Assert.True(Find("Pyramid5").activeSelf && Find("Pyramid7").activeSelf);
        Engine.Send(StoreBar, "SelectedSynthesisGrid", 1);
        Assert.Equal(6, Store.selectedID);
        Engine.Send(StoreBar, "SelectedSynthesisGrid", 7);
        Assert.Equal(4, Store.selectedID);
    }

    [Fact]
    public void HoveringShowsTheDescriptionsAndThePanelCanBeDragged()
    {
        Open();
        GameObject describe = Find("Describe");
        Text text = describe.transform.Find("MedText").GetComponent<Text>();
        Engine.Send(Button("AllBar", 3), "OnMouseEnters");
        Assert.True(describe.activeSelf);
        Assert.Equal("+10攻击力", text.text);
        Engine.Send(Button("AllBar", 3), "OnMouseExits");
        Assert.False(describe.activeSelf);

        Buy(6);
        Engine.Send(StoreBar, "MouseEnters2", 2);
        Assert.Equal("+10攻击力", text.text);
        Engine.Send(StoreBar, "MouseEnters", 0);
        Assert.Equal("+15攻击力 +10%生命偷取", text.text);
        // The description panel sits 128 right of and 75 below the hovered slot.
        Engine.Send(Find("Have2"), "UpdatePosition");
        Assert.Equal(Find("Have2").transform.localPosition + new Vector3(128, -75, 0), describe.transform.localPosition);

        Vector3 at = StoreBar.transform.position;
        // While the button is held after OnDown, the panel follows the mouse delta, here (50,
        // -20).
        Engine.Mouse(new Vector3(600, 600, 0));
        Engine.Press(KeyCode.Mouse0);
        Engine.Send(StoreBar, "OnDown");
        Engine.Mouse(new Vector3(650, 580, 0));
        Frames(1);
        Assert.Equal(at + new Vector3(50, -20, 0), StoreBar.transform.position);
        Engine.Send(StoreBar, "OnUp");
        // After OnUp, further mouse moves leave the panel where it is.
        Engine.Mouse(new Vector3(700, 500, 0));
        Frames(1);
        Assert.Equal(at + new Vector3(50, -20, 0), StoreBar.transform.position);
    }

    [Fact]
    public void BuyingTakesThePriceLessOwnedPartsAppliesTheStatsAndSellingGives75Percent()
    {
        Data hero = Open();
        hero.gold = 2000;
        Buy(3);
        Buy(4);
        // 2000 less 350 and 300 leaves 1350. Base attack 85 gains 10, and base armor 30 gains 15.
        Assert.Equal((1350, 95f, 45f), (hero.gold, hero.abilitys.dynamic_attack_power, hero.armors));
        Buy(11);
        // Item 11 costs 1200, but owned parts 3 and 4, worth 650, count toward it, so 550 is paid.
        // Both slots are freed and 11 goes into slot 0.
        Assert.Equal(1350 - (1200 - 650), hero.gold);
        Assert.Equal(new List<int> { 11, -1 }, Owned(hero));
        // Against base stats, 11 gives +25 attack and +15 armor.
        Assert.Equal((110f, 45f), (hero.abilitys.dynamic_attack_power, hero.armors));
        Assert.Equal("800", Find("Gold").GetComponent<Text>().text);
        Assert.Equal("Icon11", Find("Item0").transform.Find("Icon11(Clone)").GetComponent<Image>().sprite.name);

        Engine.Send(StoreBar, "selectedHaveID", 0);
        Engine.Send(StoreBar, "Sell");
        // Selling pays 75% of 1200, which is 900.
        Assert.Equal(800 + 900, hero.gold);
        Assert.Equal((85f, 30f), (hero.abilitys.dynamic_attack_power, hero.armors));
        Assert.Equal(new List<int> { -1, -1 }, Owned(hero));
    }

    [Fact]
    public void PotionsStackSixSlotsAtMostAndOneSwordInTheStoneOnly()
    {
        Data hero = Open();
        Engine.Send(Find("PlayerUI"), "ToGodMode");
        Assert.Equal((99999, "99999"), (hero.gold, Find("Gold").GetComponent<Text>().text));
        Buy(1);
        Buy(1);
        // Two potions stack in one slot with a count of 2.
        Assert.Equal(2, hero.items.item[0].number);
        Assert.Equal("2", Find("Item0").transform.Find("Count").GetComponent<Text>().text);
        Buy(10);
        // The second sword in the stone is refused, so the list stays { 1, 10 }.
        Buy(10);
        Assert.Equal(new List<int> { 1, 10 }, Owned(hero));
        foreach (int id in new[] { 3, 4, 5, 7, 8 })
        {
            Buy(id);
        }
        Assert.Equal(new List<int> { 1, 10, 3, 4, 5, 7 }, Owned(hero));
        Assert.Contains("超出装备最大数量!", Engine.Log);
    }

    [Fact]
    public void ARefusedSecondSwordInTheStoneLeavesItsOwnedPartsAndTheirStats()
    {
        Data hero = Open();
        Engine.Send(Find("PlayerUI"), "ToGodMode");
        foreach (int id in new[] { 10, 8, 7 })
        {
            Buy(id);
        }
        int gold = hero.gold;
        // The refused buy keeps its parts 8 and 7, the gold, 40 + 25 attack and 0.45 crit.
        Buy(10);
        Assert.Equal(new List<int> { 10, 8, 7 }, Owned(hero));
        Assert.Equal((gold, 85f + 40 + 25), (hero.gold, hero.abilitys.dynamic_attack_power));
        Assert.Equal(0.25f + 0.2f, hero.crit, 3);
    }

    [Fact]
    public void AHydraSoldWhileCoolingAndBoughtBackShowsItsCoolingIconAgain()
    {
        Open();
        Engine.Send(Find("PlayerUI"), "ToGodMode");
        Buy(12);
        // Alpha1 uses slot 0 and starts its cooldown. It is sold and bought back while still
        // cooling.
        Key(KeyCode.Alpha1);
        Engine.Send(StoreBar, "selectedHaveID", 0);
        Engine.Send(StoreBar, "Sell");
        Buy(12);
        CoolingIcon cooling = Find("Item0").transform.Find("CoolingIcon(Clone)").GetComponent<CoolingIcon>();
        Assert.True(cooling.GetComponent<Image>().enabled && cooling.texts.enabled);
    }

    [Fact]
    public void AnItemDraggedToAnotherSlotTakesItsCooldownIconAlong()
    {
        Data hero = Open();
        Engine.Send(Find("PlayerUI"), "ToGodMode");
        Buy(12);
        Key(KeyCode.Alpha1);
        UIManager ui = Find("PlayerUI").GetComponent<UIManager>();
        GameObject cooling = Find("Item0").transform.Find("CoolingIcon(Clone)").gameObject;

        // The mouse is held before ButtonDown, as the drag reads the held button. It leaves slot 0
        // and is let go over slot 3.
        Engine.Press(KeyCode.Mouse0);
        Engine.Send(ui.gameObject, "ButtonDown", 0);
        Assert.True(Find("IconMoving").activeSelf);
        Engine.Send(ui.gameObject, "MosueOut", 0);
        Engine.Send(ui.gameObject, "MouseIn", 3);
        Frames(1);
        Engine.Release(KeyCode.Mouse0);
        Engine.Send(ui.gameObject, "ButtonUp", 3);
        Assert.Equal(new List<int> { -1, -1, -1, 12 }, Owned(hero));
        Assert.Same(Find("Item3").transform, cooling.transform.parent);
        Assert.NotNull(Find("Item3").transform.Find("Icon12(Clone)"));
        Assert.False(Find("IconMoving").activeSelf);
    }

    [Fact]
    public void TheHydraHurtsEnemiesAroundTwiceTheAttackAndCoolsEveryHydraSlot()
    {
        Data hero = Open();
        Engine.Send(Find("PlayerUI"), "ToGodMode");
        Buy(12);
        Buy(12);
        Place(hero.gameObject, 0, 7);
        Data near = Spawn(KeyCode.N, 1.5f, 7);
        Data far = Spawn(KeyCode.N, 6, 7);
        Key(KeyCode.Alpha2);
        Frames(5);
        // Base 85 plus 60 for each hydra. The hit is twice that less 7.5/115, about 383.3. The
        // soldier 6 away is out of reach.
        float attack = 85 + 2 * 60;
        Assert.Equal(700 - 2 * attack * (1 - 7.5f / 115), Hp(near), 2);
        Assert.Equal(700, Hp(far));
        // Using one hydra cools both hydra slots for 5 s, so slot 0 does nothing while cooling.
        Assert.Equal(5, Find("Item0").transform.Find("CoolingIcon(Clone)").GetComponent<CoolingIcon>().setTime, 0);
        Assert.Equal(5, Find("Item1").transform.Find("CoolingIcon(Clone)").GetComponent<CoolingIcon>().setTime, 0);
        float hp = Hp(near);
        Key(KeyCode.Alpha1);
        Frames(5);
        Assert.Equal(hp, Hp(near));
    }

    [Fact]
    public void TheHealthPotionHealsOver12SecondsWithABuffIconUntilItIsGone()
    {
        Data hero = Open();
        Buy(1);
        Buy(1);
        // Starts from 100 so the heal is measured from a known value.
        hero.abilitys.dynamic_vitality = 100;
        Key(KeyCode.Alpha1);
        Assert.Equal(1, hero.items.item[0].number);
        Assert.Equal("1", Find("Item0").transform.Find("Count").GetComponent<Text>().text);
        Assert.NotNull(Find("BuffIcon(Clone)"));
        Assert.Equal(Color.green, Find("DamageText(Clone)").GetComponent<Text>().color);
        Frames(12 * 60);
        // 15 a second for 12 seconds gives 280.
        Assert.Equal(100 + 12 * 15, Hp(hero), 0);
        // One more second for the buff icon to go.
        Frames(60);
        Assert.Null(Find("BuffIcon(Clone)"));

        // Using the last potion empties the slot and removes its icon.
        Key(KeyCode.Alpha1);
        Assert.Equal(new List<int> { -1 }, Owned(hero));
        Assert.Null(Find("Item0").transform.Find("Icon1(Clone)"));

        // two buffs that end in one frame take both icons away, and the one after them moves up two places
        UIManager ui = Find("PlayerUI").GetComponent<UIManager>();
        SkillLibrary library = Find("SkillLibrary").GetComponent<SkillLibrary>();
        library.LifeBack(hero.gameObject, 1, 1, 15);
        library.LifeBack(hero.gameObject, 1, 1, 15);
        library.LifeBack(hero.gameObject, 2, 1, 15);
        // The third buff added sits at index 3. Once the first two end together, it must be at
        // index 1.
        GameObject last = ui.bufficons[3];
        Frames(90);
        Assert.Equal(2, ui.bufficons.Count);
        Assert.Same(last, ui.bufficons[1]);
        Near(ui.bufficon2.transform.position, last.transform.position);
    }

    [Fact]
    public void TheAbility11ConsumableCoolsDownAndCountsDown()
    {
        Data hero = Open();
        Buy(2);
        Buy(2);
        // The second use comes within the cooldown and is ignored. After 60 frames the last one
        // can be used.
        Key(KeyCode.Alpha1);
        Assert.Equal(1, hero.items.item[0].number);
        Assert.NotNull(Find("Item0").transform.Find("CoolingIcon(Clone)"));
        Key(KeyCode.Alpha1);
        Assert.Equal(1, hero.items.item[0].number);
        Frames(60);
        Key(KeyCode.Alpha1);
        Assert.Equal(new List<int> { -1 }, Owned(hero));
    }

    [Fact]
    public void WithTheSwordInTheStoneAttacksAndQSetOffTheShockWave()
    {
        Data hero = Open();
        Engine.Send(Find("PlayerUI"), "ToGodMode");
        Buy(10);
        hero.crit = 0;
        Place(hero.gameObject, 0, 7);
        Data soldier = Spawn(KeyCode.N, 1, 7);
        MouseAt(1, 7);
        Key(KeyCode.Mouse1);
        // The attack order sets off a shock wave within 60 frames. Q, aimed far away, sets off
        // another within 40.
        Assert.True(FramesUntil(() => Find("SkillRadiaCll(Clone)") != null, 60));
        Frames(10);
        MouseAt(10, 7);
        Key(KeyCode.Q);
        Assert.True(FramesUntil(() => Find("SkillRadiaCll(Clone)") != null, 40));
    }

    [Fact]
    public void ARecipeRefundsItsOwnedPartsNestedOnesTooAndTakesTheirStatsOff()
    {
        Data hero = Open();
        Engine.Send(Find("PlayerUI"), "ToGodMode");
        foreach (int id in new[] { 3, 4, 8, 7 })
        {
            Buy(id);
        }
        hero.gold = 5000;
        Buy(9);
        // 3500 less owned parts 3, 8 and 7 (350 + 875 + 450) leaves 1825 to pay. Item 4 is not a
        // part and stays in slot 1.
        Assert.Equal(5000 - (3500 - 350 - 875 - 450), hero.gold);
        Assert.Equal(new List<int> { 9, 4, -1, -1 }, Owned(hero));
        Assert.Equal((85f + 70, 45f, 0.2f, 20f), (hero.abilitys.dynamic_attack_power, hero.armors, hero.crit, hero.abilitys.dynamic_life_steal));
    }

    [Fact]
    public void SellingAStackGives75PercentOfThePriceAPiece()
    {
        Data hero = Open();
        Buy(1);
        Buy(1);
        Buy(1);
        Engine.Send(StoreBar, "selectedHaveID", 0);
        Engine.Send(StoreBar, "Sell");
        // Start gold 500, three potions at 50 each, then 37 back apiece, 75% of 50 in whole gold.
        Assert.Equal(500 - 150 + 37 * 3, hero.gold);
        // With the stack gone, the count label is hidden.
        Assert.False(Find("Item0").transform.Find("Count").gameObject.activeSelf);
    }

    [Fact]
    public void PricesAreGreyWhenTooDearWhiteWhenAffordableAndGreenWhenOwnedPartsLowerThem()
    {
        Data hero = Open();
        Buy(3);
        Engine.Send(StoreBar, "ShowAttackPowerItem");
        hero.gold = 600;
        Find("PlayerUI").GetComponent<UIManager>().UpdateGoldAndKDA(hero.gold);
        // Item 8 at 875 exceeds 600 gold, so its button is grey and its price half-transparent
        // white. Item 3 is affordable and white. Item 6 is green, lowered by the owned 3.
        Assert.Equal((new Color(0.5f, 0.5f, 0.5f, 1), new Color(1, 1, 1, 0.5f), "875"),
            (Button("APBar", 8).GetComponent<Image>().color, Price("APBar", 8).color, Price("APBar", 8).text));
        Assert.Equal((Color.white, Color.white, "350"), (Button("APBar", 3).GetComponent<Image>().color, Price("APBar", 3).color, Price("APBar", 3).text));
        Assert.Equal((Color.white, Color.green, "550"), (Button("APBar", 6).GetComponent<Image>().color, Price("APBar", 6).color, Price("APBar", 6).text));
    }
}
