/*
 * Drives the main camera's following, edge scrolling, dragging, zoom and minimap jumps, and the
 * HUD's resolution dropdown, speed sliders, FPS readout, record bar and ability tooltip. It works
 * through the Scene base class's frame, key and mouse helpers. Every test except the dropdown and
 * Tab tests starts with StartAt, and camera checks read the position through CameraAt.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the camera, the minimap and the HUD's controls
public class CameraTests : Scene
{
    /// <summary>
    /// Camera.main returns the first live, enabled, active camera tagged MainCamera, or null, so
    /// this throws if the scene has none.
    /// </summary>
    static Vector3 CameraAt => Camera.main.transform.position;

    [Fact]
    public void TheCameraAndTheMinimapsViewFrameFollowTheHeroUntilYTogglesItOff()
    {
        Data hero = StartAt(0, 7);
        hero.transform.position = new Vector3(4, 7, 0);
        // Both the hero's position and Server.toPoint are moved before the frames run. After 200
        // frames the camera must sit on x 4 to two decimals, and MapRect must sit on the camera's
        // x and y.
        Server.toPoint = hero.transform.position;
        Frames(200);
        Assert.Equal(4, CameraAt.x, 2);
        Near(new Vector3(CameraAt.x, CameraAt.y, 0), Find("MapRect").transform.position);
        // Y is pressed with the mouse parked at the screen centre, and it turns following off. The
        // later move of the hero to x 8 must therefore leave the camera near x 4.
        Engine.Mouse(new Vector3(640, 360, 0));
        Key(KeyCode.Y);
        hero.transform.position = new Vector3(8, 7, 0);
        Server.toPoint = hero.transform.position;
        Frames(100);
        Assert.Equal(4, CameraAt.x, 1);
    }

    [Fact]
    public void WhenNotFollowingTheEdgesScrollTheMiddleButtonDragsAndSpaceCentresOnTheHero()
    {
        StartAt(0, 7);
        Engine.Mouse(new Vector3(640, 360, 0));
        Key(KeyCode.Y);
        // 1279 is the last pixel of a 1280-wide screen, and 30 frames there carry the camera from
        // x 0 to about 8 while y stays at 7.
        Engine.Mouse(new Vector3(1279, 360, 0));
        Frames(30);
        Assert.Equal(8, CameraAt.x, 1);
        Assert.Equal(7, CameraAt.y, 3);
        Near(new Vector3(CameraAt.x, CameraAt.y, 0), Find("MapRect").transform.position);

        Engine.Mouse(new Vector3(640, 360, 0));
        Engine.Press(KeyCode.Mouse2);
        Frames(1);
        // Dragging with the middle button from y 360 to 500 must lift the camera more than 7.5
        // above its start.
        Engine.Mouse(new Vector3(640, 500, 0));
        Frames(30);
        Engine.Release(KeyCode.Mouse2);
        Assert.True(CameraAt.y > 7 + 7.5f);

        Engine.Press(KeyCode.Space);
        Frames(1);
        Assert.Equal(new Vector3(0, 7, -10), CameraAt);
    }

    [Fact]
    public void TheWheelZoomsAnd0ResetsIt()
    {
        StartAt(0, 7);
        Engine.Scroll(-1.5f);
        Frames(30);
        // A scroll of -1.5 widens the orthographic size from 5 to 6.5, so scrolling down zooms out
        // by the scroll amount.
        Assert.Equal(6.5f, Camera.main.orthographicSize, 2);
        Engine.Press(KeyCode.Alpha0);
        Frames(30);
        Assert.Equal(5, Camera.main.orthographicSize, 2);
    }

    [Fact]
    public void TheZoomStaysWithin2And12()
    {
        StartAt(0, 7);
        CameraControl control = Camera.main.GetComponent<CameraControl>();
        // Scrolls of -100 and 100 overshoot both ends, so cameraSize lands on 12 and then 2 after
        // a single frame.
        Engine.Scroll(-100);
        Frames(1);
        Assert.Equal(12, control.cameraSize);
        Engine.Scroll(100);
        Frames(1);
        Assert.Equal(2, control.cameraSize);
    }

    [Fact]
    public void AClickInsideTheMinimapMovesTheMainCamera()
    {
        StartAt(0, 7);
        Engine.Mouse(new Vector3(640, 360, 0));
        Key(KeyCode.Y);
        Engine.Mouse(new Vector3(50, 50, 0));
        Engine.Press(KeyCode.Mouse0);
        Frames(1);
        // The expected point comes from the minimap camera's own ScreenToWorldPoint at the clicked
        // pixel. Its z is that camera's z, which must be -10.
        Vector3 p = Find("MapCamera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(50, 50, 0));
        Assert.Equal(p, CameraAt);
        Assert.Equal(-10, CameraAt.z);

        // Moving the mouse away while the button is still down leaves the camera where the click
        // put it.
        Engine.Mouse(new Vector3(640, 360, 0));
        Frames(1);
        Assert.Equal(p, CameraAt);
    }

    [Fact]
    public void TheResolutionChoiceSetsTheScreen()
    {
        // The Dropdown's setter writes options[5] into the caption before the listeners run, so
        // the list needs at least six entries. Setting a value equal to the current one fires
        // nothing.
        Find("ScreenDropdown").GetComponent<Dropdown>().value = 5;
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        Assert.Contains("1920 X 1080", Engine.Log);
    }

    [Fact]
    public void TheSpeedSlidersSetTheHerosAttackAndMovementSpeed()
    {
        Data hero = StartAt(0, 7);
        Find("AttackSpeed").GetComponent<Slider>().value = 0.5f;
        Find("MovementSpeed").GetComponent<Slider>().value = 0.5f;
        // With the slider at 0.5 the attack time is 1.85 - 0.925 + 0.15 = 1.075.
        Assert.Equal(1.85f - 1.85f * 0.5f + 0.15f, hero.setAttackTime, 4);
        MouseAt(3, 7);
        Key(KeyCode.Mouse1);
        Frames(28);
        Assert.Equal(3.5f * 30 / 60, hero.transform.position.x, 1);
    }

    [Fact]
    public void TheObjectCountAndFpsAreShownEachSecond()
    {
        StartAt(0, 7);
        Spawn(KeyCode.N, 2, 9);
        Spawn(KeyCode.M, -2, 9);
        Text text = Find("FPSText").GetComponent<Text>();
        // The readout still shows zeros after 53 frames and changes on the 54th. It then counts
        // three objects, the hero and two soldiers, at 60 FPS.
        Frames(53);
        Assert.Equal("GameObject:0\r\nFPS:0", text.text);
        Frames(1);
        Assert.Equal("GameObject:3\r\nFPS:60", text.text);
    }

    [Fact]
    public void TabShowsTheRecordBar()
    {
        Engine.Press(KeyCode.Tab);
        Frames(1);
        Assert.True(Find("RecordBar").activeSelf);
        Engine.Release(KeyCode.Tab);
        Frames(1);
        Assert.False(Find("RecordBar").activeSelf);
    }

    [Fact]
    public void TheAbilityTooltipShowsTheLifeStealAndHides()
    {
        Data hero = StartAt(0, 7);
        hero.abilitys.dynamic_life_steal = 12;
        GameObject tooltip = Find("AbilityDescribe");
        // Show is sent with index 0. The text must carry the hero's life steal of 12 inside its
        // colour and bold markup.
        Engine.Send(tooltip, "Show", 0);
        Assert.True(tooltip.activeSelf);
        Assert.Equal("+(<color=#ff88ff><b>12</b></color>)%<color=#FFFFFF><b>生命偷取</b></color>", tooltip.transform.Find("Text").GetComponent<Text>().text);
        Assert.Equal(Find("Ability0").transform.localPosition + new Vector3(69, -39, 0), tooltip.transform.localPosition);
        Engine.Send(tooltip, "Hidden");
        Assert.False(tooltip.activeSelf);
    }
}
