/*
 * Builds in code every object the game logic reaches, then runs the stub engine's frame loop over
 * it. Build makes ball, pad and point prefabs and takes them out of the loop with Engine.Prefab.
 * Wired fills each behaviour's remaining component fields, and the pieces the tests reach are kept
 * in Scene's fields. Main runs three seconds of frames, sends the quit message so the settings are
 * written, and then prints what the run left behind.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: builds the scene the editor would hold and runs the engine's frames.
/// Art is left blank: no sprites, no images.
/// </summary>
public class Scene
{
    public GameLogic logic;
    public Pad pad;
    public BottomZone bottomZone;
    public Fps fps;
    public CornerNumber cornerNumber;
    public SliderNumber sliderNumber;

    static T Make<T>() where T : Component
    {
        return new GameObject().AddComponent<T>();
    }

    /// <summary>
    /// Gives every empty component field of the behaviour an object of its own, as the editor's
    /// references would.
    /// </summary>
    static T Wired<T>(T behaviour) where T : MonoBehaviour
    {
        // Fields are read from the static type T. Only null, Component-typed fields are filled, so
        // GameObject and Material fields such as the prefabs must be set by the caller. Fields
        // already set, like colorsScreen and colorPicker, are kept.
        foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (!field.IsDefined(typeof(NonSerializedAttribute)) && field.GetValue(behaviour) == null && typeof(Component).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(behaviour, new GameObject().AddComponent(field.FieldType));
            }
        }
        return behaviour;
    }

    static Pad MakePad()
    {
        var pad = Make<Pad>();
        pad.line = Make<SpriteRenderer>().gameObject;
        pad.start = Make<SpriteRenderer>().gameObject;
        pad.end = Make<SpriteRenderer>().gameObject;
        pad.line.tag = "Pad";
        // The tests hit this collider, on the line tagged "Pad", to break the pad; parent leads
        // from the line back to the pad.
        pad.line.AddComponent<Collider2D>();
        pad.line.AddComponent<PadCollision>().parent = pad;
        return pad;
    }

    static void Place(RectTransform rect, float x, float y, float width, float height)
    {
        rect.position = new Vector3(x, y, 0f);
        rect.rect = new Rect { width = width, height = height };
    }

    public static Scene Build()
    {
        var scene = new Scene();
        var logic = scene.logic = Make<GameLogic>();

        var ball = Make<Ball>();
        ball.visual = ball.gameObject.AddComponent<SpriteRenderer>();
        // The prefab starts kinematic with its collider off; Main reports both flags turned around
        // as "Ball spawned".
        ball.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        ball.gameObject.AddComponent<Collider2D>().enabled = false;
        ball.gameObject.AddComponent<TrailRenderer>();
        logic.ballPrefab = Engine.Prefab(ball.gameObject);
        var padPrefab = MakePad();
        // All four objects leave the loop, so the prefab's parts never run; only the first, the
        // pad root, is returned.
        logic.padPrefab = Engine.Prefab(padPrefab.gameObject, padPrefab.line, padPrefab.start, padPrefab.end);
        var point = Make<Point>();
        point.visual = point.gameObject.AddComponent<SpriteRenderer>();
        logic.pointPrefab = Engine.Prefab(point.gameObject);
        logic.shadowMat = new Material();
        logic.trailMat = new Material();
        logic.gameSpeed = 3f;
        logic.boundsMin = new Vector2(-9f, -16f);
        logic.boundsMax = new Vector2(9f, 16f);

        var colors = logic.colorsScreen = Make<ColorsScreen>();
        var picker = colors.colorPicker = Wired(Make<ColorPicker>());
        // These rects need the RectTransforms Wired just made; their positions set where a screen
        // point lands, e.g. a press at (150, 350) is (50, 50) inside the box.
        Place(picker.box, 100f, 300f, 400f, 400f);
        Place(picker.hue, 550f, 300f, 50f, 400f);
        Place(picker.alpha, 650f, 300f, 50f, 400f);
        picker.gameObject.SetActive(false);
        Wired(colors);
        Wired(logic);

        scene.pad = MakePad();
        scene.pad.transform.position = new Vector3(0f, -8f, 0f);
        scene.bottomZone = Make<BottomZone>();
        scene.bottomZone.gameObject.AddComponent<Collider2D>();
        scene.fps = Wired(Make<Fps>());
        scene.cornerNumber = Wired(Make<CornerNumber>());
        scene.cornerNumber.anim = "bump";
        scene.sliderNumber = Wired(Make<SliderNumber>());
        return scene;
    }

    static void Main()
    {
        var scene = Build();
        // 192 frames of 1/64 s make three seconds of game time, past the one-second delay given to
        // the ball's spawn.
        for (int frame = 0; frame < 3 * 64; frame++)
        {
            Engine.Frame(1f / 64f);
        }
        // Sends OnApplicationQuit, so the settings file is written before the results are printed.
        Application.Quit();

        var ball = scene.logic.ball;
        var colors = scene.logic.colorsScreen;
        Console.WriteLine("FPS: " + scene.fps.fpsText.text.Replace("\n", " fps, ") + " ms");
        Console.WriteLine("Ball spawned: " + (ball.GetComponent<Collider2D>().enabled && !ball.rigidbody.isKinematic));
        Console.WriteLine("Ball color: " + colors.GetColorBall());
        Console.WriteLine("Background color: " + colors.GetColorBG());
        Console.WriteLine("Paddle color: " + colors.GetColorPaddle());
        Console.WriteLine("Point color: " + colors.GetColorPoint());
        Console.WriteLine("Shadow color: " + colors.GetColorShadow());
        Console.WriteLine("Trail color: " + colors.GetColorTrail());
        Console.WriteLine("Trail length: " + colors.GetTrailLength());
        Console.WriteLine("Settings file: " + ConfigFile.filePath);
    }
}
