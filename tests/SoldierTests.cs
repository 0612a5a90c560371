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
        Assert.True(Hp(soldier) < 700 - 2 * 79);
        Assert.InRange(soldier.transform.position.x, 1.95f, 2.15f);
        Assert.Equal(7, soldier.transform.position.y, 3);
    }
}
