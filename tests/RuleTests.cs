/*
 * Runs game scripts directly on bare GameObjects and components, with no scene loaded. It covers
 * the movement and turning helpers, the stat gains from an item, and the search for recipe parts
 * in the store. Each test builds its own objects and checks the results against hand-worked
 * numbers. Test parallelization is turned off for the whole assembly, so tests that share Engine's
 * static state run one after another.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// rules that need no scene, through the scripts themselves
public class RuleTests
{
    [Fact]
    public void ToMoveStepsTowardTheTargetAndArrivesExactlyOnIt()
    {
        GameObject g = new GameObject();
        // This is one frame's move at speed 6. The first call toward x = 10 covers only this much,
        // so it returns false because the target is not yet reached.
        float step = 6 * Time.deltaTime;

        Assert.False(PublicStaticMethods.ToMove(g, new Vector3(10, 0, 0), 6));
        Assert.Equal(step, g.transform.position.x, 4);

        // The target is 1.5 steps away with a small y offset. The test expects true and the
        // position set exactly to the target.
        Assert.True(PublicStaticMethods.ToMove(g, new Vector3(step * 1.5f, 1e-3f, 0), 6));
        Assert.Equal(new Vector3(step * 1.5f, 1e-3f, 0), g.transform.position);
    }

    [Fact]
    public void TurnToPointsTheUpAxisAtTheTargetPlusTheOffset()
    {
        GameObject g = new GameObject();
        g.transform.position = new Vector3(1, 1, 0);

        PublicStaticMethods.TurnTo(g, new Vector3(4, 5, 0), 0);
        // From (1, 1) to (4, 5) the direction is (3, 4), which has length 5, so the up axis should
        // be (0.6, 0.8).
        Assert.True((g.transform.up - new Vector3(0.6f, 0.8f, 0)).magnitude < 1e-4f);

        PublicStaticMethods.TurnTo(g, new Vector3(4, 5, 0), 90);
        // An offset of 90 turns that up axis a quarter turn counterclockwise, so (0.6, 0.8)
        // becomes (-0.8, 0.6).
        Assert.True((g.transform.up - new Vector3(-0.8f, 0.6f, 0)).magnitude < 1e-4f);
    }

    [Fact]
    public void UpdateAbilityGainsTheItemsAttackArmorLifeStealAndCrit()
    {
        Data d = new GameObject().AddComponent<Data>();
        // Ability ids 1, 2, 9 and 14 pair by index with values 20, 15, 10 and 25. The 25 is
        // expected to land as a crit fraction of 0.25.
        d.items.item.Add(new JsonData { ability = new List<int> { 1, 2, 9, 14 }, value = new List<int> { 20, 15, 10, 25 } });

        d.UpdateAbility(0, 1);

        Assert.Equal(20, d.abilitys.dynamic_attack_power);
        Assert.Equal(15, d.armors);
        Assert.Equal(10, d.abilitys.dynamic_life_steal);
        Assert.Equal(0.25f, d.crit, 4);
    }

    [Fact]
    public void CanBuy3TakesOwnedRecipePartsNestedOnesTooOutOfTheOwnedList()
    {
        DragImage store = new GameObject().AddComponent<DragImage>();
        store.items.item.Add(new JsonData { id = 0 });
        store.items.item.Add(new JsonData { id = 1 });
        store.items.item.Add(new JsonData { id = 2 });
        store.items.item.Add(new JsonData { id = 3, synthetic = true, need = new List<int> { 1, 2 } });
        // Item 4 needs 3 and 1, and 3 in turn needs 1 and 2, so its full part tree is 1, 2 and 1.
        store.items.item.Add(new JsonData { id = 4, synthetic = true, need = new List<int> { 3, 1 } });

        List<int> owned = new List<int> { 2, 1, 1, 5 };
        // Owned holds 2, 1, 1 and 5. The test expects 1, 1 and 2 back in that order, and through
        // the ref those parts are removed from owned, leaving only 5.
        List<int> found = store.CanBuy3(4, ref owned);

        Assert.Equal(new List<int> { 1, 1, 2 }, found);
        Assert.Equal(new List<int> { 5 }, owned);

        List<int> none = new List<int> { 3 };
        // Item 2 has no recipe, so nothing is found and the owned list keeps its 3.
        Assert.Empty(store.CanBuy3(2, ref none));
        Assert.Equal(new List<int> { 3 }, none);
    }
}
