/*
 * Drives the camera with mouse, wheel and touch values set on the static Input fields, stepping
 * Engine one frame or a set time at a time. It checks the drag dead zone, the per-frame pan cap
 * and the map limits, wheel and pinch zoom heights saved to PlayerPrefs and reused by the next
 * level, and the alert's repeating animation.
 */
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
    /// <summary>
    /// Looked up again on every use, so it finds the camera of whichever level play loaded last.
    /// </summary>
    static Transform camera => GameObject.Find("Main Camera").transform;

    /// <summary>
    /// Keeps the mouse y at 100, adds dx to its x and calls Engine.Frame, so each call is one drag
    /// step while the button is held.
    /// </summary>
    static void dragBy(float dx)
    {
        Input.mousePosition = new Vector3(Input.mousePosition.x + dx, 100, 0);
        Engine.Frame();
    }

    [Theory]
    [InlineData(1, 62)]
    [InlineData(10, 95)]
    public void DragPansOutsideTheDeadZoneCappedPerFrameWithinTheMapLimits(int map, float limit)
    {
        play(map);
        float x = camera.position.x;
        Input.mouseHeld = true;
        // A still frame with the button held registers the press before any movement; the stub
        // reports button-down only until a frame ends.
        Engine.Frame();
        dragBy(0.1f);
        // A 0.1-pixel move lies inside the dead zone, so x must not change, though the press
        // already shows in Global.isPressed.
        Assert.Equal(x, camera.position.x);
        Assert.True(Global.isPressed);
        dragBy(1000);
        // A 1000-pixel move in one frame pans exactly one unit, to three decimals: that is the
        // per-frame cap.
        Assert.Equal(x + 1, camera.position.x, 3);
        for (int i = 0; i < 60; i++) dragBy(1000);
        // The limit is read from mTopPosPre, which must stop between limit and limit + 1, that is
        // 62 on map 1 and 95 on map 10.
        Assert.InRange(camera.GetComponent<MoveCamera>().mTopPosPre.position.x, limit, limit + 1);
        Input.mouseHeld = false;
        Engine.Frame();
        Assert.False(Global.isPressed);
    }

    [Fact]
    public void WheelAndPinchZoomWithinTheHeightsAndTheNextLevelStartsFromTheStoredCamera()
    {
        play(1);
        Input.axes["Mouse ScrollWheel"] = 1;
        Engine.Run(0.5f);
        // Half a second of wheel up reaches 33, and half a second down returns to 24, the value
        // then stored under CameraPos.
        Assert.Equal(33, camera.position.y);
        Input.axes["Mouse ScrollWheel"] = -1;
        Engine.Run(0.5f);
        Assert.Equal((24f, 24f), (camera.position.y, PlayerPrefs.GetFloat("CameraPos")));

        // Input.axes is static, so an uncleared wheel value would keep zooming the next level.
        Input.axes.Clear();
        play(10);
        // Map 10 starts at 24, the height map 1 stored.
        Assert.Equal(24, camera.position.y);
        Input.axes["Mouse ScrollWheel"] = 1;
        Engine.Run(1);
        Transform bottom = camera.GetComponent<MoveCamera>().mBottomPosPre;
        Assert.Equal((54f, 1f, 1f), (camera.position.y, (float)System.Math.Round(bottom.position.x, 3), (float)System.Math.Round(bottom.position.z, 3)));
        Assert.Equal((camera.position.x, camera.position.z), (PlayerPrefs.GetFloat("CameraPosX"), PlayerPrefs.GetFloat("CameraPosZ")));

        Input.axes.Clear();
        Input.touches.Add(new Touch { position = new Vector2(100, 100), deltaPosition = new Vector2(-10, 0) });
        Input.touches.Add(new Touch { position = new Vector2(200, 100), deltaPosition = new Vector2(10, 0) });
        Engine.Frame();
        // The touches spread 20 pixels apart this frame (-10 and +10); with the stub's 160 dpi the
        // expected height is 54 - 16.67 * 20 / 160, about 51.92.
        Assert.Equal(54 - 1000 / 60f * 20 / Screen.dpi, camera.position.y, 3);
    }

    [Fact]
    public void ShownAlertPlaysZoomOutFromTheStartEverySecondUntilHidden()
    {
        play(1);
        GameObject alert = GameObject.Find("InitMap").GetComponent<InitCanvas>().mTextAlert.gameObject;
        Animator animator = alert.GetComponent<Animator>();
        alert.SetActive(true);
        Engine.Run(2.05f);
        // The stub Animator records every Play call, so the 2.05 s run must hold exactly two
        // ZoomOut plays, and hiding the alert must add none.
        Assert.Equal(new[] { "ZoomOut", "ZoomOut" }, animator.played.ConvertAll(p => p.state));
        alert.SetActive(false);
        Engine.Run(2);
        Assert.Equal(2, animator.played.Count);
    }
}
