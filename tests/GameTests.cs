/*
 * These xUnit tests drive the example Scene through the stub loop. The constructor points
 * ConfigFile at a new temp path and runs one frame, so Awake and Start have read the settings and
 * made the ball; Dispose deletes that file. Hit and direct SendMessage calls stand in for physics,
 * and Input.mousePosition stands in for the player's pointer.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the example's scene as the engine and the player would; the loop is static, so each test
/// builds a fresh scene and the tests run one at a time.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// 0.125 is exact in binary, so sums such as 0.125 + 1 meet Time.time comparisons exactly.
    /// </summary>
    const float step = 0.125f;
    Scene scene;
    GameLogic logic;
    ColorsScreen colors;
    ColorPicker picker;

    public GameTests()
    {
        ConfigFile.filePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Start();
    }

    public void Dispose()
    {
        File.Delete(ConfigFile.filePath);
    }

    void Start()
    {
        Engine.Reset();
        scene = Scene.Build();
        logic = scene.logic;
        colors = logic.colorsScreen;
        picker = colors.colorPicker;
        Engine.Frame(step);
    }

    static void Run(float seconds)
    {
        // Runs seconds/step frames, e.g. Run(0.875) runs seven.
        for (int frame = 0; frame < seconds / step; frame++)
        {
            Engine.Frame(step);
        }
    }

    static void Hit(Ball ball, Collider2D other)
    {
        var contact = new ContactPoint2D { collider = other, point = new Vector2(1f, 2f) };
        // The contact point (1, 2) is what the particle asserts read back.
        ball.gameObject.SendMessage("OnCollisionExit2D", new Collision2D { collider = other, contacts = new[] { contact } });
    }

    [Fact]
    public void StartWritesAndReadsDefaultSettingsThenSpawnsBallAfterDelay()
    {
        // The temp path was new, so the first frame's Start must have created the file.
        Assert.True(File.Exists(ConfigFile.filePath));
        var ball = logic.ball;
        Assert.NotSame(logic.ballPrefab, ball.gameObject);
        Assert.Equal(Color.cyan, ball.visual.color);
        Assert.Equal(Color.green, colors.GetColorPaddle());
        Assert.Equal(1f, colors.trailLengthSlider.value);
        // Time.time was 0.125 after the first frame. The asserts expect the ball to stay kinematic
        // at 1.0 and to spawn on the frame reaching 1.125, one second after the routine began.
        Run(0.875f);
        Assert.True(ball.rigidbody.isKinematic);
        Assert.False(ball.GetComponent<Collider2D>().enabled);
        Run(step);
        Assert.False(ball.rigidbody.isKinematic);
        Assert.True(ball.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void BallBreaksPadAndTakesGameSpeedOnlyOnPadHits()
    {
        var ball = logic.ball;
        ball.rigidbody.velocity = new Vector2(3f, 4f);
        Hit(ball, scene.pad.line.GetComponent<Collider2D>());
        Assert.False(scene.pad);
        // (3, 4) has length 5, so its direction (0.6, 0.8) is kept and scaled to 48 after a pad
        // hit.
        Assert.Equal(0.6 * 48, ball.rigidbody.velocity.x, 3);
        Assert.Equal(0.8 * 48, ball.rigidbody.velocity.y, 3);
        Assert.Equal(10, logic.padHitParticles.emitted);
        Assert.Equal(2f, logic.padHitParticles.transform.position.y);

        ball.rigidbody.velocity = new Vector2(3f, 4f);
        Hit(ball, scene.bottomZone.GetComponent<Collider2D>());
        // A bottom-zone hit leaves the velocity alone and uses the other particle system.
        Assert.Equal(new Vector2(3f, 4f), ball.rigidbody.velocity);
        Assert.Equal(10, logic.hitParticles.emitted);
        Assert.Equal(10, logic.padHitParticles.emitted);
    }

    [Fact]
    public void BallIsKeptInsideSideAndTopBoundsAndEndsTheGameInBottomZone()
    {
        var ball = logic.ball;
        void Check(Vector3 position, Vector3 expected)
        {
            ball.transform.position = position;
            Engine.Frame(step);
            Assert.Equal(expected, ball.transform.position);
        }
        // Past the side bounds (±9) and the top bound (16), the ball is set 0.63 inside them.
        // Below the bottom bound nothing changes, and the bottom zone's trigger then destroys the
        // ball.
        Check(new Vector3(10f, 1f, 0f), new Vector3(9f - 0.63f, 1f, 0f));
        Check(new Vector3(1f, 17f, 0f), new Vector3(1f, 16f - 0.63f, 0f));
        Check(new Vector3(-10f, 1f, 0f), new Vector3(-9f + 0.63f, 1f, 0f));
        Check(new Vector3(1f, -20f, 0f), new Vector3(1f, -20f, 0f));

        scene.bottomZone.gameObject.SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>());
        Assert.False(ball.gameObject);
    }

    [Fact]
    public void ColorPickerFollowsPressAndDragAndClosesAfterDelay()
    {
        picker.Open("Ball", new Color(0.25f, 0.5f, 0.25f, 1f));
        Assert.True(picker.gameObject.activeSelf);
        Assert.False(picker.alpha.gameObject.activeSelf);
        Assert.Equal("Ball color", picker.titleText.text);
        // (0.25, 0.5, 0.25) is H 1/3, S 0.5, V 0.5. On the 400-unit box the handle sits at
        // (0.5·400, 0.5·400), and the hue handle at 400/3.
        Assert.Equal(new Vector2(200f, 200f), picker.boxHandle.anchoredPosition);
        Assert.Equal(400f / 3f, picker.hueHandle.anchoredPosition.y, 3);

        // Points are read against the rects Scene placed. (300, 700) is (200, 400) in the box at
        // (100, 300), i.e. S 0.5 and V 1; (560, 300) is height 0 on the hue bar, i.e. hue 0.
        Input.mousePosition = new Vector3(150f, 350f, 0f);
        picker.BoxDown();
        Input.mousePosition = new Vector3(300f, 700f, 0f);
        Engine.Frame(step);
        picker.BoxUp();
        Input.mousePosition = new Vector3(560f, 300f, 0f);
        picker.HueDown();
        picker.HueUp();
        Assert.Equal(new Color(1f, 0f, 0f, 1f), picker.boxImage.color);
        Engine.Frame(step);
        // HSVToRGB(0, 0.5, 1) gives r = 1 and g = b = 1 − 0.5 = 0.5; the box itself shows hue 0 at
        // full saturation, which is red.
        Assert.Equal(new Color(1f, 0.5f, 0.5f, 1f), picker.final.color);

        picker.Finish();
        // The picker stays open one frame after Finish and is closed by the second.
        Run(step);
        Assert.True(picker.gameObject.activeSelf);
        Run(step);
        Assert.False(picker.gameObject.activeSelf);
        Assert.False(picker.canceled);

        picker.Open("Shadow", Color.black, true);
        Assert.True(picker.alpha.gameObject.activeSelf);
        // (660, 500) is 200 up the 400-tall alpha bar, so alpha is 0.5.
        Input.mousePosition = new Vector3(660f, 500f, 0f);
        picker.AlphaDown();
        Assert.Equal(0.5f, picker.color.a);
        picker.Cancel();
        Run(0.25f);
        Assert.False(picker.gameObject.activeSelf);
        Assert.True(picker.canceled);
    }

    [Fact]
    public void ColorsScreenAppliesPickedColorsAndDefaults()
    {
        colors.PickColorBall();
        Assert.Equal("disable", colors.swatchFrameAnim.state);
        Input.mousePosition = new Vector3(300f, 700f, 0f);
        picker.BoxDown();
        picker.Finish();
        Engine.Frame(step);
        // Cyan (H 0.5) moved to S 0.5 and V 1 traces to (0.5, 1, 1).
        var picked = new Color(0.5f, 1f, 1f, 1f);
        Assert.Equal("enable", colors.swatchFrameAnim.state);
        Assert.Equal(picked, colors.GetColorBall());
        Assert.Equal(picked, colors.ballButton.color);
        Assert.Equal(picked, colors.ballFake.color);

        colors.PickColorPaddle();
        picker.BoxDown();
        picker.Cancel();
        Engine.Frame(step);
        Assert.Equal(Color.green, colors.GetColorPaddle());

        colors.SetColorShadow(picked);
        colors.SetColorTrail(picked);
        colors.SetColorPoint(picked);
        colors.SetColorPaddle(picked);
        colors.SetColorBG(picked);
        Assert.Equal(picked, logic.cam.backgroundColor);
        colors.SetTrailLength(2f);
        Assert.Equal(0.6f, logic.ballPrefab.GetComponent<TrailRenderer>().time, 5);
        Assert.Equal(2f, colors.GetTrailLength(), 5);

        colors.SetDefault();
        Assert.Equal(1f, colors.GetTrailLength(), 5);
        Assert.Equal(Color.cyan, colors.GetColorBall());
        Assert.Equal(new Color(0f, 0.251f, 0.300f, 1f), colors.GetColorBG());
        Assert.Equal(Color.green, colors.GetColorPaddle());
        Assert.Equal(Color.magenta, colors.GetColorPoint());
        Assert.Equal(Color.black, colors.GetColorShadow());
        Assert.Equal(Color.cyan, colors.GetColorTrail());
    }

    [Fact]
    public void SettingsWrittenOnQuitAreReadAtNextStartAndShortFileIsRewritten()
    {
        var point = new Color(0.3f, 0.2f, 0.1f, 1f);
        colors.SetColorPoint(point);
        colors.SetTrailLength(2.5f);
        logic.playerName = "Ann";
        Application.Quit();
        Start();
        Assert.Equal("Ann", logic.playerName);
        // Colors come back after a round trip through Color32, in steps of 1/255, so the expected
        // value goes through the same casts.
        Assert.Equal((Color)(Color32)point, colors.GetColorPoint());
        Assert.Equal(2.5f, colors.GetTrailLength(), 5);

        // A four-byte file still yields the name "Bob", and afterwards the file is back at its
        // full 32 bytes.
        File.WriteAllBytes(ConfigFile.filePath, new byte[] { 3, (byte)'B', (byte)'o', (byte)'b' });
        Start();
        Assert.Equal("Bob", logic.playerName);
        Assert.Equal(4 + 4 + 6 * 4, new FileInfo(ConfigFile.filePath).Length);
    }

    [Fact]
    public void WidgetsShowTheirNumbers()
    {
        scene.cornerNumber.SetNumber(7);
        Assert.Equal("7", scene.cornerNumber.text.text);
        Assert.Equal("bump", scene.cornerNumber.animator.state);
        scene.cornerNumber.animator.state = null;
        // Passing false skips the animation, so the cleared state stays null.
        scene.cornerNumber.SetNumber(8, false);
        Assert.Equal("8", scene.cornerNumber.text.text);
        Assert.Null(scene.cornerNumber.animator.state);

        scene.sliderNumber.SetValue(3.46f);
        // 3.46 is shown with one decimal, as 3.5.
        Assert.Equal("3.5", scene.sliderNumber.number.text);

        Run(0.5f);
        // With 0.125 s frames, the counter's first line reads 8.
        Assert.StartsWith("8\n", scene.fps.fpsText.text);
    }
}
