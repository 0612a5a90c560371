/*
 * Scene tests for the Test scene, which the constructor loads before running two more frames. Each
 * test drives one script from there: following the pointer, moving to a right-click, turning away
 * from obstacles that the rays hit, the chain of spawned circles, log output, and objects that
 * fade in or are removed. Positions are compared within 0.001 through Near, and angles to two
 * decimals.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// the Test scene: the TestAttack and experiment scripts
public class TestSceneTests : Scene
{
    public TestSceneTests() : base("Test")
    {
        Frames(2);
    }

    /// <summary>
    /// Looked up anew on each use, since Find walks Engine.Objects.
    /// </summary>
    static Transform Finder => Find("Pathfinding").transform;

    static void RightClick(float x, float y)
    {
        MouseAt(x, y);
        // Mouse1 is the right mouse button.
        Key(KeyCode.Mouse1);
    }

    [Fact]
    public void TestPlayerControlMovesTowardThePointerAtSpeed3WhileTheRightButtonIsHeld()
    {
        Transform player = Find("TestPlayerControl").transform;
        MouseAt(3, 4);
        Engine.Press(KeyCode.Mouse1);
        // The test expects the object to have covered 1.5 along (0.6, 0.8), which is half a second
        // at speed 3, ending at (0.9, 1.2).
        Frames(31);
        Near(new Vector3(0.9f, 1.2f, 0), player.position);
        Assert.True((player.up - new Vector3(0.6f, 0.8f, 0)).magnitude < 1e-4f);
    }

    [Fact]
    public void BypassObstacleTestGoesToTheRightClickAtSpeed2()
    {
        Transform bypass = Find("BypassObstacleTest").transform;
        RightClick(-2, 4);
        // After 28 frames it is at (-2, -1), and within 200 more it reaches the click at (-2, 4).
        Frames(28);
        Near(new Vector3(-2, -1, 0), bypass.position);
        Frames(200);
        Near(new Vector3(-2, 4, 0), bypass.position);
    }

    [Fact]
    public void PathfindingWithItsLeftRayBlockedTurnsRightInStepsOf5AndStepsOn()
    {
        RightClick(0, 6);
        // 355 degrees is one 5-degree step clockwise from facing up.
        Assert.Equal(355, Finder.eulerAngles.z, 2);
        Assert.Equal(1, Count("HitPoint(Clone)"));
        Assert.True(Finder.position.y > 3 && Finder.position.x > 0);
    }

    [Fact]
    public void PathfindingWithItsRightRayBlockedTurnsLeftAndStepsOn()
    {
        RightClick(6, 0);
        // The angle must land between about 275 and 300 on a multiple of 5. Adding 0.01 keeps a
        // value just under a multiple, such as 294.999, from reading as 4.999.
        Assert.InRange(Finder.eulerAngles.z, 274.9f, 300);
        Assert.Equal(0, (Finder.eulerAngles.z + 0.01f) % 5, 1);
        Assert.True(Count("HitPoint(Clone)") >= 1);
        Assert.True(Finder.position.x > 2 && Finder.position.y > 0);
    }

    [Fact]
    public void PathfindingWithBothRaysBlockedMarksTheObstacleAndStaysFacingIt()
    {
        RightClick(-6, 0);
        // At 90 degrees the up axis points to -x, toward the click at (-6, 0), and the object has
        // not moved from the origin.
        Assert.Equal(90, Finder.eulerAngles.z, 2);
        Assert.Equal(Vector3.zero, Finder.position);
        Assert.True(Count("HitPoint(Clone)") > 2);
    }

    [Fact]
    public void Collider2DsMakesAChainOfCircles()
    {
        Frames(20);
        // Six objects whose names start with Circle(Clone) are expected, each named as a clone of
        // the one before. The sixth sits at (-1, 6), and five "--" lines are logged.
        Assert.Equal(6, Engine.Objects.Count(g => g.name.StartsWith("Circle(Clone)")));
        Assert.Equal(new Vector3(-1, 6, 0), Find("Circle(Clone)(Clone)(Clone)(Clone)(Clone)(Clone)").transform.position);
        Assert.Equal(5, Engine.Log.FindAll(l => l == "--").Count);
    }

    [Fact]
    public void LearningLogsItsCount()
    {
        // This passes if any log line is exactly "1".
        Assert.Contains("1", Engine.Log);
    }

    [Fact]
    public void AWaveGrowsAndGoesAFlawFadesInAndAnimationEventsRemoveTheirObjects()
    {
        Assert.True(Find("Wave").transform.localScale.x > 0.1f);
        Assert.True(Find("FlawData").GetComponent<SpriteRenderer>().color.a < 0.1f);
        Frames(60);
        Assert.Null(Find("Wave"));
        Assert.Equal(1, Find("FlawData").GetComponent<SpriteRenderer>().color.a);
        // These messages call Destroys, one of them with the argument end, and both objects are
        // expected to be gone a frame later.
        Engine.Send(Find("AnimationEvent"), "Destroys", "end");
        Engine.Send(Find("BHA"), "Destroys");
        Frames(1);
        Assert.Null(Find("AnimationEvent"));
        Assert.Null(Find("BHA"));
    }
}
