/*
 * Checks the small helper components through their visible effects: ScreenPlacement anchoring,
 * OrthographicSetup camera sizing, BackDropResizer scaling, the blinking Tap To Continue text, the
 * Play button's alternating textures, and the push request printed at boot. Screen positions are
 * rounded before comparison. The expected numbers fit a screen of 320 by 480 pixels.
 */
using UnityEngine;
using Xunit;

public class HelperScriptTests
{
    [Fact]
    public void ScreenPlacementPutsObjectsOnEachAnchorInsetByTheOffset()
    {
        Session.InLevel(1, 1);
        Camera camera = Camera.main;
        Vector3 pause = camera.WorldToScreenPoint(GameObject.Find("Pause Button").transform.position);
        // The pause button sits 30 pixels in from the left and 30 down from the top of the
        // 480-pixel height.
        Assert.Equal((30f, 450f), ((float)System.Math.Round(pause.x), (float)System.Math.Round(pause.y)));

        var target = new GameObject("Placed").transform;
        // Take offset (10, 20). Left and lower anchors add it (x 10, y 20), and right and upper
        // anchors subtract it (x 310, y 460). The middle adds it in x (170 = 160 + 10) but
        // subtracts it in y (220 = 240 - 20).
        var expected = new (ScreenPosition anchor, float x, float y)[]
        {
            (ScreenPosition.UpperLeft, 10, 460), (ScreenPosition.UpperMiddle, 170, 460), (ScreenPosition.UpperRight, 310, 460),
            (ScreenPosition.Left, 10, 220), (ScreenPosition.Middle, 170, 220), (ScreenPosition.Right, 310, 220),
            (ScreenPosition.LowerLeft, 10, 20), (ScreenPosition.LowerMiddle, 170, 20), (ScreenPosition.LowerRight, 310, 20),
        };
        foreach (var (anchor, x, y) in expected)
        {
            target.ScreenPlacement(anchor, new Vector2(10, 20));
            Vector3 screen = camera.WorldToScreenPoint(target.position);
            // The anchor is in both tuples, so a failing case names which anchor went wrong.
            Assert.Equal((anchor, x, y), (anchor, (float)System.Math.Round(screen.x), (float)System.Math.Round(screen.y)));
        }
    }

    [Fact]
    public void OrthographicSetupMatchesAUnitToAPixel()
    {
        var game = new Session();
        var camera = new GameObject("Pixel Camera");
        camera.AddComponent<Camera>().orthographic = false;
        camera.AddComponent<OrthographicSetup>();
        // The component switches the camera to orthographic and sets its size to 240, half the
        // 480-pixel height, so one world unit spans one pixel.
        Assert.True(camera.camera.orthographic);
        Assert.Equal(240f, camera.camera.orthographicSize);
    }

    [Fact]
    public void BackDropResizerWidensTheBackdropByTheAspectDifference()
    {
        var game = new Session();
        var backdrop = new GameObject("Wide Backdrop");
        backdrop.transform.localScale = new Vector3(3, 3, 3);
        backdrop.AddComponent<BackDropResizer>();
        game.Run("wait 0.1");
        // The starting scale of 3 is replaced rather than multiplied. At this screen's aspect the
        // result is exactly 1 on every axis.
        Assert.Equal("(1, 1, 1)", backdrop.transform.localScale.ToString());
    }

    [Fact]
    public void TapToContinueBlinksShownFourFifthsOfTheTime()
    {
        var game = Session.AtMainMenu();
        game.Run("click Options Button", "click View Tutorial Button");
        Renderer blink = GameObject.Find("Tap To Continue").renderer;
        int shown = 0, changes = 0;
        bool last = blink.enabled;
        // Sixty steps of 0.034 seconds cover about two seconds. Between 44 and 52 shown samples is
        // roughly 73 to 87 percent, close to four fifths. Three to five changes allow for where
        // the sampling starts within the blink.
        for (int frame = 0; frame < 60; frame++)
        {
            game.Run("wait 0.034");
            shown += blink.enabled ? 1 : 0;
            changes += blink.enabled != last ? 1 : 0;
            last = blink.enabled;
        }
        Assert.InRange(shown, 44, 52);
        Assert.InRange(changes, 3, 5);
    }

    [Fact]
    public void ThePlayButtonAlternatesItsTexturesUntilDisabled()
    {
        var game = Session.AtMainMenu();
        // Two samples, 0.5 and then 0.43 seconds apart, must between them show both textures;
        // their order is not checked.
        string first = game.Run("wait 0.5", "show"), second = game.Run("wait 0.43", "show");
        Assert.Contains("Play Button [Play Button 1]", first + second);
        Assert.Contains("Play Button [Play Button 2]", first + second);
        game.Run("click Exit Button");
        // With the exit dialog open the texture is read once and must not change over the next
        // second, so the alternation stops while the button is disabled.
        Texture still = GameObject.Find("Play Button").GetComponent<UIButton>().Display;
        game.Run("wait 1");
        Assert.Equal(still, GameObject.Find("Play Button").GetComponent<UIButton>().Display);
    }

    [Fact]
    public void PushIsRequestedForThisDeviceAtBoot()
    {
        Assert.Contains("PushNotification.requestPush(" + SystemInfo.deviceUniqueIdentifier + ", 25906, )", new Session().Printed);
    }
}
